/*
 * Holds one captured result: a name, the time it was captured, the user control that shows it, and
 * an untyped tag object for the caller.
 */
using System;
using System.Windows.Forms;

namespace DORVODOR.HostFramework
{
    public class CapturedResult
    {
        public string Name
        {
            get;
            set;
        }

        public DateTime TimeCaptured
        {
            get;
            set;
        }

        public UserControl UI
        {
            get;
            set;
        }

        public object Tag
        {
            get;
            set;
        }
    }
}
