#pragma warning disable 1591

using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Web.Services;
using System.ComponentModel;
using System.Xml;

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dalravik.com/BelsaNixAgent.xsd")]
public class Log {
    
    private long logIDField;
    
    private string userIDField;
    
    private System.DateTime timestampField;
    
    private eventType triggerField;
    
    private string terminalSNField;
    
    private string senderField;
    
    private PhotoPart photoPartField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public long logID {
        get {
            return this.logIDField;
        }
        set {
            this.logIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public string userID {
        get {
            return this.userIDField;
        }
        set {
            this.userIDField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.DateTime timestamp {
        get {
            return this.timestampField;
        }
        set {
            this.timestampField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public eventType trigger {
        get {
            return this.triggerField;
        }
        set {
            this.triggerField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public string terminalSN {
        get {
            return this.terminalSNField;
        }
        set {
            this.terminalSNField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public string sender {
        get {
            return this.senderField;
        }
        set {
            this.senderField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public PhotoPart photoPart {
        get {
            return this.photoPartField;
        }
        set {
            this.photoPartField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dalravik.com/BelsaNixAgent.xsd")]
public class PhotoPart {
    
    private System.Nullable<bool> hasPhotoField;
    
    private bool hasPhotoFieldSpecified;
    
    private byte[] photoDataField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public System.Nullable<bool> hasPhoto {
        get {
            return this.hasPhotoField;
        }
        set {
            this.hasPhotoField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool hasPhotoSpecified {
        get {
            return this.hasPhotoFieldSpecified;
        }
        set {
            this.hasPhotoFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
    public byte[] photoData {
        get {
            return this.photoDataField;
        }
        set {
            this.photoDataField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dalravik.com/BelsaNixAgent.xsd")]
public class eLog {
    
    private byte[] encryptedLogField;
    
    private PhotoPart photoField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary")]
    public byte[] encryptedLog {
        get {
            return this.encryptedLogField;
        }
        set {
            this.encryptedLogField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public PhotoPart photo {
        get {
            return this.photoField;
        }
        set {
            this.photoField = value;
        }
    }
}

#pragma warning restore 1591
