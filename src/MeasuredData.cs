/*
 * Holds one grid row: four input values set by pasting and five results written by the
 * calculation. Only the result properties raise PropertyChanged, and only when the stored value
 * actually changes, so grid cells bound to them update after Calculate.
 */
namespace GTEMCorrelation
{
    using System;
    using System.ComponentModel;

    class MeasuredData : INotifyPropertyChanged
    {
        /// <summary>
        /// These inputs are plain auto-properties that raise no notification, so the paste code
        /// replaces the whole item to refresh the grid.
        /// </summary>
        public double frequency { get; set; }
        public double Vx { get; set; }
        public double Vy { get; set; }
        public double Vz { get; set; }

        private double cev;
        public double cEv
        {
            get { return cev; }
            set
            {
                // The same-value check suppresses redundant events. NaN never equals itself, so
                // assigning NaN raises the event every time.
                if (value != cev)
                {
                    cev = value;
                    NotifyPropertyChanged("cEv");
                }
            }
        }

        private double ceh;
        public double cEh
        {
            get { return ceh; }
            set
            {
                if (value != ceh)
                {
                    ceh = value;
                    NotifyPropertyChanged("cEh");
                }
            }
        }

        private double ecorr;
        public double Ecorr
        {
            get { return ecorr; }
            set
            {
                if (value != ecorr)
                {
                    ecorr = value;
                    NotifyPropertyChanged("Ecorr");
                }
            }
        }

        private double oatspwr;
        public double OATSPwr
        {
            get { return oatspwr; }
            set
            {
                if (value != oatspwr)
                {
                    oatspwr = value;
                    NotifyPropertyChanged("OATSPwr");
                }
            }
        }

        private double gtemprad;
        public double GTEMPrad
        {
            get { return gtemprad; }
            set
            {
                if (value != gtemprad)
                {
                    gtemprad = value;
                    NotifyPropertyChanged("GTEMPrad");
                }
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
