/*
 * Orders traffic entries by ascending Time. A null argument throws because Time is read directly.
 */
using System.Collections.Generic;

namespace CyneRex.Platform.Browser.API.Model.TrafficMonitor
{
    public class TrafficElementComparator : IComparer<TrafficElement>
    {
        #region IComparer

        public int Compare(TrafficElement x, TrafficElement y)
        {
            return x.Time.CompareTo(y.Time);
        }

        #endregion
    }
}
