// Stand-in for the maker's licence check (dSPACE.Common.DSSecureInit), which can't be had here.
// It stands for a licence server that can't be reached, so it ALWAYS refuses: nothing given to it
// can make it pass. The method names are kept as the caller uses them.
using System.Collections.Generic;

namespace dSPACE.Common.DSSecureInit
{
    /// <summary>
    /// Always refuses, with a reason that names the license ids it was asked for.
    /// </summary>
    public class DSCSecureInit4
    {
        private List<string> ids = new List<string>();
        private uint status = 1;

        public void DS4656(List<string> ids, int value)
        {
            this.ids = new List<string>(ids);
        }

        public void DS9835()
        {
            // No license server can be reached, so the status stays non-zero.
            status = 1;
        }

        /// <summary>
        /// Non-zero means refused.
        /// </summary>
        public uint DS5901()
        {
            return status;
        }

        /// <summary>
        /// The reason for the refusal.
        /// </summary>
        public string DS0133()
        {
            return "No license server is available for the license id(s) " + string.Join(", ", ids) + ".";
        }
    }
}
