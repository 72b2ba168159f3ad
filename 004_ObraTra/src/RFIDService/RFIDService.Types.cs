/*
 * Plain data contracts for the RFID service. Every class has only public read-write
 * auto-properties and the implicit parameterless constructor, which is what XmlSerializer needs to
 * create and fill them. Records are tied together in two ways: by nesting the whole object
 * (AccessPoint and Asset hold a Zone, Tag holds a TagType, AlertRule holds an AlertType and a Tag,
 * Alert holds an AlertRule) or by bare IDs in the link classes TerminalZone, TagAsset and
 * UserAsset. No class checks what it holds, so ranges and consistency are up to whoever fills
 * them.
 */
using System;
using System.Xml.Serialization;

namespace ObraTra.RFIDService {
    // Data types of the RFID web service, as its client proxy and the RFID pages use them.
    // Each is XML-serialised in the service's namespace (http://tempuri.org/).

    /// <summary>Error report of a call: HasError is set and Message says why when the call failed.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Error {
        public bool HasError { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// A zone is reached by number from TerminalZone.ZoneID and as a nested object from AccessPoint
    /// and Asset, so the same zone can travel in either form.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Zone {
        public int ZoneID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>Links an access-control terminal to a zone.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class TerminalZone {
        public int TerminalZoneID { get; set; }
        /// <summary>
        /// The terminal side of this link is a string ID, while the zone side is an int.
        /// </summary>
        public string TerminalID { get; set; }
        public int ZoneID { get; set; }
    }

    /// <summary>An RFID reader, known by its MAC address; it is unregistered until given a name and a zone.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class AccessPoint {
        public string MacAddress { get; set; }
        public string Name { get; set; }
        public string IPAddress { get; set; }
        public string ServerIP { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
        public int HardwareVersion { get; set; }
        public int ProtocolVersion { get; set; }
        public int FirmwareVersion { get; set; }
        /// <summary>
        /// DateTime is a value type, so a reader that has never been seen online still carries
        /// DateTime.MinValue here, not null, and the serialiser writes it out.
        /// </summary>
        public DateTime LastOnlineTime { get; set; }
        public bool Registered { get; set; }
        public bool Directional { get; set; }
        /// <summary>
        /// Antenna numbers are bytes, so only 0 to 255 fit.
        /// </summary>
        public byte InAntenna { get; set; }
        public byte OutAntenna { get; set; }
        /// <summary>
        /// A reference left unset stays null, and XmlSerializer then writes no element for it, so
        /// an AccessPoint can arrive without a zone.
        /// </summary>
        public Zone Zone { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class TagType {
        public int TagTypeID { get; set; }
        public string Description { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Tag {
        public int TagID { get; set; }
        /// <summary>
        /// TagNumber is a second integer beside TagID; TagAsset's link field is named TagID, not
        /// TagNumber.
        /// </summary>
        public int TagNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public TagType TagType { get; set; }
        public bool Enabled { get; set; }
        public bool Registered { get; set; }
        public bool AssetTag { get; set; }
        public bool PendingAlert { get; set; }
        public DateTime LastOnlineTime { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Asset {
        public int AssetID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }
        public Zone Zone { get; set; }
        public DateTime LastOnlineTime { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class TagAsset {
        public int TagAssetID { get; set; }
        public int TagID { get; set; }
        public int AssetID { get; set; }
    }

    /// <summary>Links a user (by user ID) to an asset.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class UserAsset {
        public int UserAssetID { get; set; }
        public string UserID { get; set; }
        public int AssetID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class AlertType {
        /// <summary>
        /// Unlike the other keys here, AlertTypeID is a string.
        /// </summary>
        public string AlertTypeID { get; set; }
        public string Description { get; set; }
        public bool Numeric { get; set; }
        public string RequiredInfoType { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class AlertRule {
        public int AlertRuleID { get; set; }
        public string Name { get; set; }
        public AlertType AlertType { get; set; }
        public Tag Tag { get; set; }
        /// <summary>
        /// ConstraintValue and UnitOfMeasure are free strings; any numeric reading of them is left
        /// to the code that uses them.
        /// </summary>
        public string ConstraintValue { get; set; }
        public string UnitOfMeasure { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>An alert raised by a rule; it stays pending until closed.</summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Alert {
        public int AlertID { get; set; }
        public AlertRule AlertRule { get; set; }
        /// <summary>
        /// Alert holds its own ConstraintValue next to the nested AlertRule, which has one too; the
        /// two values travel separately, and nothing here keeps them equal.
        /// </summary>
        public string ConstraintValue { get; set; }
        public string ExceededValue { get; set; }
        public DateTime FirstTriggeredTime { get; set; }
        public DateTime LastTriggeredTime { get; set; }
    }
}
