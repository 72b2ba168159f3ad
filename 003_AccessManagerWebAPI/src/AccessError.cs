using log4net;
using log4net.Config;
using System.Timers;
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    /// <summary>
    /// This class is used as the parameter to pass error result inside methods and get response to calling class
    /// </summary>
    public class AccessError
    {
        /// <summary>
        /// Starts as "no error"; only SetErrorMessage clears the status flag.
        /// </summary>
        private string _errorMessage		= "";
        private bool _status		= true;

        public AccessError()
        {

        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set	{ _errorMessage	= value; }
        }
		
        public bool NoErrorStatus
        {
            get	{ return _status; }
        }
		
        /// <summary>
        /// Assigning ErrorMessage directly leaves NoErrorStatus true, so failures must be reported
        /// through this method.
        /// </summary>
        public void SetErrorMessage(string pErrorMessage)
        {
            _status			= false;
            _errorMessage	= pErrorMessage;
        }
    }
}
