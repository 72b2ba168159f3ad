using System;
using BelsaNix_Access_Manager.AccessManagerAPI;

namespace ObraTra.AccessManagerAPI
{
  /// <seealso cref="getGroupsCriteria" />
  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  //Serialization tag to denote the namespace that should be passed in the SOAP header
  [System.Xml.Serialization.XmlTypeAttribute(Namespace= "http://BelsaNix.com/")]
  public class getGroupsCriteria
  {

    /// <summary>
    /// Group ID
    /// </summary>
    /// <value>int</value>
    /// <remarks />
    public int groupID { get; set; }

    /// <summary>
    /// *Optional*
    /// </summary>
    /// <value>boolean</value>
    /// <remarks />
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool groupIDSpecified { get; set; }

    /// <summary>
    /// *Not Used*
    /// </summary>
    /// <value>boolean</value>
    /// <remarks />
    [System.Xml.Serialization.XmlElementAttribute("groupIDSpecified")]
    public bool groupIDSpecified1 { get; set; }

    /// <summary>
    /// *Optional*
    /// </summary>
    /// <value>int</value>
    /// <remarks />
    public int departmentID { get; set; }

    /// <summary>
    /// *Optional*
    /// </summary>
    /// <value>boolean</value>
    /// <remarks />
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool departmentIDSpecified { get; set; }

    /// <summary>
    /// *Not Used*
    /// </summary>
    /// <value>boolean</value>
    /// <remarks />
    [System.Xml.Serialization.XmlElementAttribute("departmentIDSpecified")]
    public bool departmentIDSpecified1 { get; set; }

  }

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  //Serialization tag to denote the namespace that should be passed in the SOAP header
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]
  public class Group
  {

    /// <remarks/>
    public int groupID { get; set; }

    /// <remarks/>
    public string groupName { get; set; }

    /// <remarks/>
    public int departmentID { get; set; }

    public AccessRight[] accessRight { get; set; }

  }

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]   //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class AccessRight
  {

    /// <remarks/>
    public string AccessRightName { get; set; }

    /// <remarks/>
    public string terminalSN { get; set; }

    /// <remarks/>
    public bool quickAccess { get; set; }

    /// <remarks/>
    public string MonTimePattern { get; set; }

    /// <remarks/>
    public string TueTimePattern { get; set; }

    /// <remarks/>
    public string WedTimePattern { get; set; }

    /// <remarks/>
    public string ThurTimePattern { get; set; }

    /// <remarks/>
    public string FriTimePattern { get; set; }

    /// <remarks/>
    public string SatTimePattern { get; set; }

    /// <remarks/>
    public string SunTimePattern { get; set; }

    /// <remarks/>
    public string HolTimePattern { get; set; }

  }

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")] //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class GroupUpdateStatus
  {

    /// <remarks/>
    public int groupID { get; set; }

    /// <remarks/>
    public string StatusMSG { get; set; }

    /// <remarks/>
    public InfoType StatusType { get; set; }

  }


  /// <seealso cref="getHolidayCriteria" />
  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]  //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class getHolidayCriteria
  {

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
    public System.Nullable<int> holidayID { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool holidayIDSpecified { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("holidayIDSpecified")]
    public bool holidayIDSpecified1 { get; set; }
  }

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]  //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class Holiday
  {
    /// <remarks/>
    public int day { get; set; }

    /// <remarks/>
    public int month { get; set; }

    /// <remarks/>
    public int year { get; set; }

    /// <remarks/>
    public string description { get; set; }

  }

  /// <seealso cref="getDepartmentCriteria" />
  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]  //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class getDepartmentCriteria
  {

    /// <remarks/>
    public int departmentID { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool departmentIDSpecified { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("departmentIDSpecified")]
    public bool departmentIDSpecified1 { get; set; }

    /// <remarks/>
    public string departmentName { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("departmentNameSpecified")]
    public bool departmentNameSpecified1 { get; set; }
  }

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")] //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class Department
  {
    /// <remarks/>
    public int departmentID { get; set; }

    /// <remarks/>
    public string departmentName { get; set; }

    /// <remarks/>
    public string departmentDescription { get; set; }
  }

  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")] //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class DeptUpdateStatus
  {
    /// <remarks/>
    public int deptID { get; set; }

    /// <remarks/>
    public string StatusMSG { get; set; }

    /// <remarks/>
    public InfoType StatusType { get; set; }
  }


  /// <seealso cref="getUsersCriteria" />
  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]  //Serialization tag to denote the namespace that should be passed in the SOAP header 
  public class getUsersCriteria
  {
    /// <remarks/>
    public string userID { get; set; }

    /// <remarks/>
    public string partialUserID { get; set; }

    /// <remarks/>
    public string lastName { get; set; }

    /// <remarks/>
    public string firstName { get; set; }

    /// <remarks/>
    public string otherName { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
    public System.Nullable<int> departmentID { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool departmentIDSpecified { get; set; }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("departmentIDSpecified")]
    public bool departmentIDSpecified1 { get; set; }

  }
  
  /// <remarks/>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
  [global::System.SerializableAttribute()]
  [global::System.Diagnostics.DebuggerStepThroughAttribute()]
  [global::System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://BelsaNix.com/")]  //Serialization tag to denote the namespace that should be passed in the SOAP header
  public class Fingerprint
  {

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] image { get; set; }
  }

}
