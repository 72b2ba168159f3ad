/*
 * Holds a named permission group made of an untyped header object, an optional extender, a content
 * footer and a table of group items keyed by item name. Items enter through AddGroupItem, and
 * IsAllItemsInvisible walks every item's object list to report whether no control is visible.
 */
using System.Collections;
namespace ObraTra.Account
{
	public class PermissionGroupHeader
	{
		public string Name
		{
			get{return _name;}
			set{_name=value;}
		}

		#region Constructor
		/// <summary>
		/// Passes on to the full constructor, leaving the header, extender and footer null.
		/// </summary>
		public PermissionGroupHeader(string pName) : this(pName, null, null, null) { }

		public PermissionGroupHeader(string pName, object pObj, object pExtenderObj, object pContentFooter)
		{
			_name=pName;
			_object=pObj;
			_extender=pExtenderObj;
			_contentFooter=pContentFooter;
		}
		
		private string _name="";
		#endregion

		#region HeaderObject
		private object _object;
		public object HeaderObject
		{
			get{return _object;}
			set{_object=value;}
		}
		#endregion


		#region HeaderExtender
		private object _extender=null;
		public object HeaderExtender
		{
			get{return _extender;}
			set{_extender=value;}
		}
		#endregion

		#region ContentFooter
		private object _contentFooter=null;
		public object ContentFooter
		{
			get{return _contentFooter;}
			set{_contentFooter=value;}
		}
		#endregion

		#region ItemList
		private Hashtable _itemList=new Hashtable();
		public Hashtable ItemList
		{
			get{return _itemList;}
			set{_itemList=value;}
		}
		
		public void AddGroupItem(PermissionGroupItem pGroupItem)
		{
		
			// The first item with a given name stays, and later items with that name are ignored.
			// A null item throws when Name is read.
			if(!_itemList.ContainsKey(pGroupItem.Name))
				_itemList.Add(pGroupItem.Name, pGroupItem);
		}
		#endregion

		#region IsAllItemsInvisible
		public bool IsAllItemsInvisible()
		{
			IDictionaryEnumerator enumItemList=_itemList.GetEnumerator();
			while(enumItemList.MoveNext())
			{
				PermissionGroupItem permissionGroupItem=(PermissionGroupItem)enumItemList.Value;
				ArrayList itemObjectList=permissionGroupItem.ObjectList;
				IEnumerator enumItemObjectList=itemObjectList.GetEnumerator();
				while(enumItemObjectList.MoveNext())
				{
					object inObj=enumItemObjectList.Current;
					// Each object in an item's list must be an HtmlGenericControl, or this cast
					// throws InvalidCastException.
					System.Web.UI.HtmlControls.HtmlGenericControl itemControl=(System.Web.UI.HtmlControls.HtmlGenericControl)inObj;
					if(itemControl.Visible)
						return false;
				}
			}
			// Also true when there are no items or every object list is empty.
			return true;
		}

		#endregion

	}

}
