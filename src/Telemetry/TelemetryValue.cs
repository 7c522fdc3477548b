/*
 * Represents one rolling-average telemetry property. The constructor attaches a delegate so the
 * plugin reads the current average under the property name. OnNewData fetches a sample, trims the
 * window to the requested size and recomputes the mean, and Dispose detaches the delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameReaderCommon;
using TalvaZo.Common;
using TalvaZo.Plugin.Interfaces;

namespace TalvaZo.Plugin.Telemetry
{
    internal class TelemetryValue : DisposableObject
    {
        private readonly Func<StatusDataBase, bool, double> _fetchValue;
        private readonly IModifySimHub _plugin;
        private readonly string _propertyName;
        private double _averageValue;
        private readonly List<double> _values = new List<double>();
        public TelemetryValue(IModifySimHub plugin, string propertyName, Func<StatusDataBase, bool, double> fetchValue)
        {
            _plugin = plugin;
            this._propertyName = propertyName;
            this._fetchValue = fetchValue;
            // The delegate reads the field each time, so the property always shows the latest
            // average without being attached again.
            this._plugin.AttachDelegate(this._propertyName, () => this._averageValue);
        }

        public void OnNewData(StatusDataBase data, bool isFormulaOne, int totalValuesToCapture)
        {
            this.AddNewValue(this._fetchValue(data, isFormulaOne), totalValuesToCapture);
            // The list can't be empty here for a window size of 1 or more, because a sample was
            // just added.
            this._averageValue = this._values.Average();
        }

        public void Reset()
        {
            // Only the samples are cleared. _averageValue keeps its last result until the next
            // OnNewData.
            this._values.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._plugin?.DetachDelegate(this._propertyName);
            }
            base.Dispose(disposing);
        }

        private void AddNewValue(double value, int totalValuesToCapture)
        {
            this._values.Add(value);
            if (this._values.Count > totalValuesToCapture)
            {
                // The oldest samples are dropped from the front. If the window shrinks from 62 to
                // 40 while 62 are held, the next sample makes 63 and 23 are removed at once.
                this._values.RemoveRange(0, this._values.Count - totalValuesToCapture);
            }
        }
    }
}
