/*
 * Data shapes for holidays. Holiday stores a date as three separate ints plus a description, and
 * getHolidayCriteria selects holidays by an optional id. Nothing here checks that day, month and
 * year form a real date.
 */
using System;
using System.Net.Sockets;

namespace AccessManagerWebAPI
{
    public class Holiday
    {
        /// <summary>
        /// day, month and year are independent ints that default to 0, and a value such as day 31,
        /// month 2 is stored as given.
        /// </summary>
        private int dayField;

        private int monthField;

        private int yearField;

        private string descriptionField;

        /// <remarks/>
        public int day
        {
            get
            {
                return this.dayField;
            }
            set
            {
                this.dayField = value;
            }
        }

        /// <remarks/>
        public int month
        {
            get
            {
                return this.monthField;
            }
            set
            {
                this.monthField = value;
            }
        }

        /// <remarks/>
        public int year
        {
            get
            {
                return this.yearField;
            }
            set
            {
                this.yearField = value;
            }
        }

        /// <remarks/>
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
    }
    /// <remarks/>
    public class getHolidayCriteria
    {
        /// <summary>
        /// The id is nullable and also has a Specified flag, so absence can be signalled either by
        /// null or by a false flag; a new object starts with both.
        /// </summary>
        private Nullable<int> holidayIDField;
        private bool holidayIDFieldSpecified;
        /// <remarks/>
        public Nullable<int> holidayID
        {
            get
            {
                return this.holidayIDField;
            }
            set
            {
                this.holidayIDField = value;
            }
        }

        /// <remarks/>
        public bool holidayIDSpecified
        {
            get
            {
                return this.holidayIDFieldSpecified;
            }
            set
            {
                this.holidayIDFieldSpecified = value;
            }
        }

    }
}
