/*
 * Holds one user record as a plain set of read/write properties, each backed by a private field
 * with no checks, so any value, including null, is stored and returned as given. The identity,
 * name, password and card serial strings start empty. The other fields keep the language defaults:
 * null for the admin level, message, fingerprint image and both lists, zero for numbers, false for
 * flags and DateTime.MinValue for the expiry date.
 */
using System;
using System.Collections;

namespace ObraTra.BelsaNixAccessManager
{
	public class UserImportMapObject
	{
		/// <summary>
		/// These six strings start empty rather than null, so callers can concatenate or compare
		/// them without a null check until someone assigns null.
		/// </summary>
		private string _userID = "";
		private string _firstName = "";
		private string _lastName = "";
		private string _otherName = "";
		private string _password = "";
		private string _cardSN = "";
		private string _AdminLevel;
		private int _FPLevel;
		private string _Message;
		private DateTime _ExpiryDate;
		private int _FPGroupID;
		private bool _UserActive;
		private bool _AutoMactch;
		private bool _UseFP;
		private bool _UsePassword;
		private bool _UseCard;
		/// <summary>
		/// FPImageSize is a separate field that is never derived from or checked against this
		/// array's length, so nothing here keeps the two in step.
		/// </summary>
		private byte[] _FPImage;
		private int _FPImageSize;
		/// <summary>
		/// Both lists are untyped ArrayList and stay null until assigned, so a caller adding items
		/// has to set a list first.
		/// </summary>
		private ArrayList _Groups;
		private ArrayList _Departments;

		public string UserID
		{
			get
			{
				return _userID;
			}
			set
			{
				_userID = value;
			}
		}

		public string FirstName
		{
			get
			{
				return _firstName;
			}
			set
			{
				_firstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return _lastName;
			}
			set
			{
				_lastName = value;
			}
		}

		public string OtherName
		{
			get
			{
				return _otherName;
			}
			set
			{
				_otherName = value;
			}
		}

		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
			}
		}

		public string CardSN
		{
			get
			{
				return _cardSN;
			}
			set
			{
				_cardSN = value;
			}
		}

		public string AdminLevel
		{
			get
			{
				return _AdminLevel;
			}
			set
			{
				_AdminLevel = value;
			}
		}

		public int FPLevel
		{
			get
			{
				return _FPLevel;
			}
			set
			{
				_FPLevel = value;
			}
		}

		public string Message
		{
			get
			{
				return _Message;
			}
			set
			{
				_Message = value;
			}
		}

		public DateTime ExpiryDate
		{
			get
			{
				return _ExpiryDate;
			}
			set
			{
				_ExpiryDate = value;
			}
		}

		public int FPGroupID
		{
			get
			{
				return _FPGroupID;
			}
			set
			{
				_FPGroupID = value;
			}
		}

		public bool UserActive
		{
			get
			{
				return _UserActive;
			}
			set
			{
				_UserActive = value;
			}
		}

		public bool AutoMactch
		{
			get
			{
				return _AutoMactch;
			}
			set
			{
				_AutoMactch = value;
			}
		}

		public bool UseFP
		{
			get
			{
				return _UseFP;
			}
			set
			{
				_UseFP = value;
			}
		}

		public bool UsePassword
		{
			get
			{
				return _UsePassword;
			}
			set
			{
				_UsePassword = value;
			}
		}

		public bool UseCard
		{
			get
			{
				return _UseCard;
			}
			set
			{
				_UseCard = value;
			}
		}

		public byte[] FPImage
		{
			get
			{
				return _FPImage;
			}
			set
			{
				_FPImage = value;
			}
		}

		public int FPImageSize
		{
			get
			{
				return _FPImageSize;
			}
			set
			{
				_FPImageSize = value;
			}
		}

		public ArrayList Groups
		{
			get
			{
				return _Groups;
			}
			set
			{
				_Groups = value;
			}
		}

		public ArrayList Departments
		{
			get
			{
				return _Departments;
			}
			set
			{
				_Departments = value;
			}
		}
	}
}
