/*
 * Assembly-level attribute carrying an address string and a TimeEval flag, which Program reads
 * from the entry assembly at startup.
 */
using System;

namespace EIFMGR.Tool
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AddressSupporterAttribute : Attribute
    {
        private string address;
        private bool timeEval;

        public AddressSupporterAttribute(string address, bool timeEval)
        {
            this.address = address;
            this.timeEval = timeEval;
        }

        public string Address
        {
            get
            {
                return address;
            }
        }

        public bool TimeEval
        {
            get
            {
                return timeEval;
            }

            // Writable after construction, unlike Address.
            set
            {
                timeEval = value;
            }
        }
    }
}
