/*
 * Holds a named group and an untyped, growable list of objects belonging to it. The name is set on
 * construction, and items are appended through AddGroupItem or by replacing ObjectList outright.
 */
namespace ObraTra.Account
{
	public class PermissionGroupItem
	{
		private string _name = "";

		private System.Collections.ArrayList _objList = new System.Collections.ArrayList();

		public PermissionGroupItem(string pName)
		{
			_name = pName;
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public System.Collections.ArrayList ObjectList
		{
			get
			{
				return _objList;
			}
			set
			{
				_objList = value;
			}
		}

		public void AddGroupItem(object pObject)
		{
			_objList.Add(pObject);
		}
	}
}
