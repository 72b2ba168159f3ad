using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AMWebService
{
    #region Classes

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "4.0.30319.1")]
    [XmlType(Namespace = "http://www.vendor.example/BelsaNixAccess.xsd")]
    [DebuggerStepThrough]
    public class LogoPatch
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "base64Binary", IsNullable = true)]
        public byte[] image { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "base64Binary", IsNullable = true)]
        public byte[] logPatch { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.vendor.example/BelsaNixAccess.xsd")]
    [GeneratedCode("wsdl", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class Fingerprint
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "base64Binary", IsNullable = true)]
        public byte[] image { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.vendor.example/BelsaNixAccess.xsd")]
    [GeneratedCode("wsdl", "4.0.30319.1")]
    [DebuggerStepThrough]
    public class Holiday
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int id { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int day { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int month { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public int year { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string description { get; set; }
    }
    #endregion
}
