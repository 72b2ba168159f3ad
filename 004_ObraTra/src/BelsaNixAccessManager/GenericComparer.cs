/*
 * Orders objects of type T by a property value read through reflection, for use wherever an
 * IComparer<T> is accepted. The constructor chosen sets how deep the path goes. A single name
 * compares x.PropertyName directly. With InnerLevel set, it follows PropertyName and then
 * InnerPropertyName, and a non-empty NextInnerPropertyName adds a third step. When an object
 * partway along the path is null, NullValue stands in for the final value. The two values are then
 * ordered by Comparer.DefaultInvariant, which puts null first and compares strings under the
 * invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AccessManagerCore;

namespace ObraTra.BelsaNixAccessManager
{
    public class GenericComparer<T> : IComparer<T>
    {
        #region "Variables"
        private string _propertyName = "";
        private string _innerPropertyName = "";
        /// <summary>
        /// Empty by default, which keeps Compare on the two-step path; only the five-argument
        /// constructor or the setter gives it another value.
        /// </summary>
        private string _nextInnerPropertyName = "";
        private bool _innerLevel = false;
        /// <summary>
        /// Used in place of the final value when an object along the path is null, so such items
        /// sort wherever this value sorts; if it is null, they come before every non-null value.
        /// </summary>
        private object _nullValue;
        #endregion

        #region "Constructors"
        public GenericComparer(string pPropertyName)
        {
            _propertyName = pPropertyName;
        }

        public GenericComparer(string pPropertyName, bool pInnerLevel, string pInnerPropertyName, object pNullValue)
        {
            _propertyName = pPropertyName;
            _innerLevel = pInnerLevel;
            _innerPropertyName = pInnerPropertyName;
            _nullValue = pNullValue;
        }

        public GenericComparer(string pPropertyName, bool pInnerLevel, string pInnerPropertyName, string pSuperInnerPropertyName, object pNullValue)
        {
            _propertyName = pPropertyName;
            _innerLevel = pInnerLevel;
            _innerPropertyName = pInnerPropertyName;
            _nullValue = pNullValue;
            _nextInnerPropertyName = pSuperInnerPropertyName;
        }
        #endregion

        #region "Properties"
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        public bool InnerLevel
        {
            get { return _innerLevel; }
            set { _innerLevel = value; }
        }

        public string InnerPropertyName
        {
            get { return _innerPropertyName; }
            set { _innerPropertyName = value; }
        }

        public string NextInnerPropertyName
        {
            get { return _nextInnerPropertyName; }
            set { _nextInnerPropertyName = value; }
        }

        public object NullValue
        {
            get { return _nullValue; }
            set { _nullValue = value; }
        }
        #endregion

        #region IComparer<T> Members
        /// <summary>
        /// Property names are looked up on each item's runtime type at every call, so every named
        /// property must exist there, or the lookup returns null and GetValue fails. The two final
        /// values must be comparable through IComparable unless one of them is null.
        /// </summary>
        public int Compare(T x, T y)
        {
            Type type = null;
            PropertyInfo propInfo = null;

            if (InnerLevel)
            {
                object objX = "";
                object objY = "";

                if (NextInnerPropertyName == "")
                {
                    object xInnerObject = x.GetType().GetProperty(PropertyName).GetValue(x, null);
                    if (xInnerObject == null)
                        objX = NullValue;
                    else
                        objX = xInnerObject.GetType().GetProperty(InnerPropertyName).GetValue(xInnerObject, null);

                    object yInnerObject = y.GetType().GetProperty(PropertyName).GetValue(y, null);
                    if (yInnerObject == null)
                        objY = NullValue;
                    else
                        objY = yInnerObject.GetType().GetProperty(InnerPropertyName).GetValue(yInnerObject, null);
                }
                else
                {
                    // Example: with the names Owner, Address and City, this reads x.Owner, then
                    // x.Owner.Address, then x.Owner.Address.City, and the same chain for y.
                    object xInnerObject = null;
                    object xNextInnerObject = x.GetType().GetProperty(PropertyName).GetValue(x, null);
                    if (xNextInnerObject == null)
                        objX = NullValue;
                    else
                        xInnerObject = xNextInnerObject.GetType().GetProperty(InnerPropertyName).GetValue(xNextInnerObject, null);

                    // If the middle object is null, objX takes NullValue.
                    if (xInnerObject != null)
                        objX = xInnerObject.GetType().GetProperty(NextInnerPropertyName).GetValue(xInnerObject, null);
                    else
                        objX = NullValue;

                    object yInnerObject = null;
                    object yNextInnerObject = y.GetType().GetProperty(PropertyName).GetValue(y, null);
                    if (yNextInnerObject == null)
                        objY = NullValue;
                    else
                        yInnerObject = yNextInnerObject.GetType().GetProperty(InnerPropertyName).GetValue(yNextInnerObject, null);

                    if (yInnerObject != null)
                        objY = yInnerObject.GetType().GetProperty(NextInnerPropertyName).GetValue(yInnerObject, null);
                    else
                        objY = NullValue;
                }

                return System.Collections.Comparer.DefaultInvariant.Compare(objX, objY);
            }
            
            // On the single-level path the PropertyInfo is taken from x's type and also applied to
            // y, so y must be an instance of the type that declares that property.
            type = x.GetType();
            propInfo = type.GetProperty(PropertyName);
            return (System.Collections.Comparer.DefaultInvariant.Compare(
                (propInfo.GetValue(x, null)),
                (propInfo.GetValue(y, null))));
        }
        #endregion IComparer<T> Members
    }
}
