/*
 * Holds permission group headers in a Hashtable keyed by each header's Name, where AddHeader keeps
 * the first header added for a name.
 */
using System.Collections;

namespace ObraTra.Account
{
    public class PermissionGroup
    {
        private Hashtable _headerList = new Hashtable();

        public PermissionGroup()
        {
        }

        public Hashtable HeaderList
        {
            get { return _headerList; }
            set { _headerList = value; }
        }

        /// <summary>
        /// A duplicate name is ignored, not replaced or thrown on; assigning HeaderList bypasses
        /// this check.
        /// </summary>
        public void AddHeader(PermissionGroupHeader pHeader)
        {
            if (!_headerList.ContainsKey(pHeader.Name))
            {
                _headerList.Add(pHeader.Name, pHeader);
            }
        }
    }
}
