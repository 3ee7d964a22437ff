/*
 * Collects rows of frequency, Vx, Vy and Vz values in a grid. The rows are filled by pasting tab-
 * or comma-delimited text with Ctrl+V. Per-row results are then computed from the geometry and
 * GTEM values typed into text boxes. The observable list is the state every handler shares: the
 * constructor binds the grid to it, PasteClipboard replaces or appends items, CalculateBtnClicked
 * writes results into each item, and the clear button empties it. Calculate works only on rows
 * already in the list, and its results reach the grid through MeasuredData's change notifications.
 */
namespace GTEMCorrelation
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Collections.ObjectModel;

    /// <summary>
    /// This object represents the Correlation software main window
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// One element per grid row, kept in grid order; paste, calculate and clear all work
        /// directly on this list.
        /// </summary>
        private ObservableCollection<MeasuredData> measuredDataList = new ObservableCollection<MeasuredData>();

        public MainWindow()
        {
            this.InitializeComponent();

            // Because the grid is bound to an observable collection, rows that are added, removed
            // or cleared appear in the grid without further code.
            measuredDataGrid.ItemsSource = measuredDataList;
        }

        public void measuredDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The modifier test only checks the Ctrl bit, so Ctrl+Shift+V or Ctrl+Alt+V also
            // paste.
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // CurrentCell.Column is null when no cell is current; there is then nowhere to
                // paste, so Ctrl+V with nothing selected does nothing.
                if (measuredDataGrid.CurrentCell.Column == null) { return; }
                // This is the column's on-screen position; PasteClipboard treats 0 to 3 as
                // frequency, Vx, Vy and Vz, so the visible column order decides which field
                // receives the first pasted value.
                int startCol = measuredDataGrid.CurrentCell.Column.DisplayIndex;
                // IndexOf returns -1 when the current item is the grid's blank new-item row; the
                // paste then starts after the last row.
                int ndx = measuredDataGrid.Items.IndexOf(measuredDataGrid.CurrentCell.Item);
                if (ndx < 0) { ndx = measuredDataList.Count; }
                PasteClipboard(ndx, startCol);
            }
        }

        /// <summary>
        /// Each non-empty clipboard line fills one row, starting at row, and its values fill
        /// consecutive fields from column rightwards. Example: "1000\t-40\t-42" pasted at row 0,
        /// column 0 sets frequency 1000, Vx -40 and Vy -42, and leaves Vz as it was.
        /// </summary>
        private void PasteClipboard(int row, int column)
        {
            try
            {
                // Splitting on '\n' alone leaves a '\r' at the end of CRLF lines; TryParse's
                // default style accepts trailing white space, so the last value still parses. A
                // trailing newline yields an empty final element, which the length check skips.
                string[] lines = Clipboard.GetText().Split('\n');
                double temp;
                // This is fixed before the loop, so lines past the original last row always create
                // new items. Example: with 3 rows, pasting 4 lines at row 2 replaces row 2 and
                // appends three rows.
                int lastRow = measuredDataList.Count - 1;
                int iRow = row;
                MeasuredData data;

                foreach (string line in lines)
                {
                    if (line.Length > 0)
                    {
                        if (iRow <= lastRow)
                        {
                            data = measuredDataList.ElementAt(iRow);
                        }
                        else
                        {
                            data = new MeasuredData();
                        }

                        // Since the comma is a separator, a number written with a decimal comma is
                        // split into two values.
                        string[] values = line.Split(new char[] { '\t', ',' });      // tab- or comma-delimited
                        // A value that fails TryParse leaves its field unchanged: an existing row
                        // keeps its old value and a new row keeps 0. Values beyond Vz are ignored,
                        // and for a column above 3 no field changes, but the row is still replaced
                        // or appended.
                        if (column == 0)
                        {
                            if (values.Length > 0)
                            {
                                if (double.TryParse(values[0], out temp))
                                {
                                    data.frequency = temp;
                                }
                            }
                            if (values.Length > 1)
                            {
                                if (double.TryParse(values[1], out temp))
                                {
                                    data.Vx = temp;
                                }
                            }
                            if (values.Length > 2)
                            {
                                if (double.TryParse(values[2], out temp))
                                {
                                    data.Vy = temp;
                                }
                            }
                            if (values.Length > 3)
                            {
                                if (double.TryParse(values[3], out temp))
                                {
                                    data.Vz = temp;
                                }
                            }
                        }
                        else if (column == 1)
                        {
                            if (values.Length > 0)
                            {
                                if (double.TryParse(values[0], out temp))
                                {
                                    data.Vx = temp;
                                }
                            }
                            if (values.Length > 1)
                            {
                                if (double.TryParse(values[1], out temp))
                                {
                                    data.Vy = temp;
                                }
                            }
                            if (values.Length > 2)
                            {
                                if (double.TryParse(values[2], out temp))
                                {
                                    data.Vz = temp;
                                }
                            }
                        }
                        else if (column == 2)
                        {
                            if (values.Length > 0)
                            {
                                if (double.TryParse(values[0], out temp))
                                {
                                    data.Vy = temp;
                                }
                            }
                            if (values.Length > 1)
                            {
                                if (double.TryParse(values[1], out temp))
                                {
                                    data.Vz = temp;
                                }
                            }
                        }
                        else if (column == 3)
                        {
                            if (values.Length > 0)
                            {
                                if (double.TryParse(values[0], out temp))
                                {
                                    data.Vz = temp;
                                }
                            }
                        }

                        // Existing rows are replaced by RemoveAt plus Insert, which raises
                        // collection change events so the grid redraws the row. This is needed
                        // because frequency, Vx, Vy and Vz raise no PropertyChanged of their own.
                        if (iRow > lastRow)
                        {
                            measuredDataList.Add(data);
                        }
                        else
                        {
                            measuredDataList.RemoveAt(iRow);
                            measuredDataList.Insert(iRow, data);
                        }

                        iRow++;
                    }
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("The data you pasted is in the wrong format for the cell");
            }
        }

        /// <summary>
        /// Parameter text that fails to parse becomes 0. A series that does not depend on frequency
        /// is summed once, then each row gets cEv, cEh, Ecorr, OATSPwr and GTEMPrad, all rounded to
        /// 2 decimals.
        /// </summary>
        private void CalculateBtnClicked(object sender, RoutedEventArgs e)
        {
            double.TryParse(oatsSepDist.Text, out double r0);
            double.TryParse(oatsEutHt.Text, out double heOATS);
            double.TryParse(oatsRxHt.Text, out double hrOATS);
            double.TryParse(gtemEutHt.Text, out double heGTEM);
            double.TryParse(gtemSeptumHt.Text, out double hseptum);
            double.TryParse(gtemOffset.Text, out double dOffset);
            double.TryParse(this.zc.Text, out double zc);
            double.TryParse(this.cf.Text, out double sigma);

            // Calculate the sum of the series
            double sumSeries = 0.0;

            // Because k1·hseptum equals (2m−1)π/2, the Sin factor is +1 for odd m and −1 for even
            // m. Example: hseptum 2 gives k1 = π/4 at m = 1.
            for (int m = 1; m <= 25; m++)
            {
                double k1 = (2 * m - 1) * Math.PI / (2.0 * hseptum);
                sumSeries +=
                    Math.Cosh(k1 * heGTEM) /
                    Math.Sinh(k1 * hseptum) *
                    Math.Cos(k1 * dOffset) *
                    Math.Sin(k1 * hseptum) *
                    SpecialFunction.j0(0.36 * hseptum * k1);
            }

            // r1 uses the difference of the two OATS heights and r2 their sum. Example: r0 3 with
            // heights 1 and 2 gives r1 = √10 ≈ 3.16 and r2 = √18 ≈ 4.24.
            double r1 = Math.Sqrt(Math.Pow(r0, 2.0) + Math.Pow(hrOATS - heOATS, 2.0));
            double r2 = Math.Sqrt(Math.Pow(r0, 2.0) + Math.Pow(hrOATS + heOATS, 2.0));

            // Now calculate the correlation value
            foreach (MeasuredData data in measuredDataList)
            {
                double freq = data.frequency;
                // A zero frequency returns from the whole method, so this row and every later row
                // keep their previous results; a new pasted row whose frequency failed to parse
                // has frequency 0.
                if (freq == 0) { return; }

                double Vx = data.Vx;
                double Vy = data.Vy;
                double Vz = data.Vz;
                // Example: freq 300 gives k = 2π.
                double k = 2 * Math.PI * freq / 300;

                // This equals r0² times the magnitude of exp(i·k·r1)/r1³ + exp(i·k·r2)/r2³,
                // written out as cosine and sine parts.
                double cEv =
                    Math.Pow(r0, 2) /
                    Math.Pow(r1 * r2, 3) *
                    Math.Sqrt(
                        Math.Pow(Math.Pow(r2, 3) * Math.Cos(k * r1) + Math.Pow(r1, 3) * Math.Cos(k * r2), 2) +
                        Math.Pow(Math.Pow(r2, 3) * Math.Sin(k * r1) + Math.Pow(r1, 3) * Math.Sin(k * r2), 2));

                // This equals the magnitude of exp(i·k·r1)/r1 − exp(i·k·r2)/r2.
                double cEh =
                    1.0 / (r1 * r2) *
                    Math.Sqrt(
                        Math.Pow(r2 * Math.Cos(k * r1) - r1 * Math.Cos(k * r2), 2) +
                        Math.Pow(r2 * Math.Sin(k * r1) - r1 * Math.Sin(k * r2), 2));


                // The middle term converts Vx, Vy and Vz from decibels to linear values, adds
                // them, divides by zc and converts back; with all three at 0 it is 10·log10(3/zc).
                // The second alpha below differs only in using cEh in the last term.
                double alpha =
                    20.0 * Math.Log10(
                        60 * k / (sigma * 2.0 / hseptum * Math.Sqrt(zc) * sumSeries)) +
                    10.0 * Math.Log10(1.0 / zc * (
                        Math.Pow(10.0, Vx / 10.0) +
                        Math.Pow(10.0, Vy / 10.0) +
                        Math.Pow(10.0, Vz / 10.0)))
                        + 20.0 * Math.Log10(cEv);

                data.cEv = Math.Round(alpha, 2);

                alpha =
                    20.0 * Math.Log10(
                        60 * k / (sigma * 2.0 / hseptum * Math.Sqrt(zc) * sumSeries)) +
                    10.0 * Math.Log10(1.0 / zc * (
                        Math.Pow(10.0, Vx / 10.0) +
                        Math.Pow(10.0, Vy / 10.0) +
                        Math.Pow(10.0, Vz / 10.0)))
                        + 20.0 * Math.Log10(cEh);

                data.cEh = Math.Round(alpha, 2);

                double Ecorr = data.cEv;
                // Ecorr is the larger of the two rounded values; on a tie cEv is kept.
                if (data.cEh > data.cEv)
                {
                    Ecorr = data.cEh;
                }

                // Save off the selected Ecorr
                Ecorr = Math.Round(Ecorr, 2);
                // Example for the OATSPwr formula below: Ecorr 120 and r0 3 give (10^6·1e-6·3)² =
                // 9, and 10·log10(9/49.29) ≈ −7.39, so OATSPwr ≈ 22.61.
                data.Ecorr = Ecorr;

                // OATS power from the selected Ecorr
                double OATSPwr =
                    10.0 * Math.Log10(Math.Pow(Math.Pow(10.0, Ecorr / 20.0) * 1E-6 * r0, 2.0) / 49.29) + 30.0;

                // This reuses k, hseptum, zc, sumSeries and the same linear sum of Vx, Vy and Vz
                // as alpha. Here k and the series term are squared inside a single 10·log10, and
                // 30 is added.
                double GTEMPrad =
                    10.0 * Math.Log10(40 * Math.Pow(k, 2) / (sigma * Math.Pow((2 / hseptum * Math.Sqrt(zc) * sumSeries), 2)) * (1.0 / zc * 1e-6 * (Math.Pow(10.0, Vx / 10.0) + Math.Pow(10.0, Vy / 10.0) + Math.Pow(10.0, Vz / 10.0)))) + 30.0;

                // Save off the calculated values to their measuredData object
                data.OATSPwr = Math.Round(OATSPwr, 2);
                data.GTEMPrad = Math.Round(GTEMPrad, 2);
            }
        }

        private void aboutBtn_Click(object sender, RoutedEventArgs e)
        {
            string message = " GTEM Correlation\n Version " +  "1.1" +
                "\n Copyright " + Convert.ToChar(169).ToString() + " 2017-2018, MeldaVan. Inc.";
            string caption = "About GTEM Correlation";
            MessageBoxButton buttons = MessageBoxButton.OK;
            // Shows fixed about text with only an OK button; no state changes.
            MessageBox.Show(message, caption, buttons);
        }

        private void helpBtn_Click(object sender, RoutedEventArgs e)
        {
            string message = "Fill in the following fields: " +
                "\n\n\t OATS: Separation distance " +
                "\n\t OATS: EUT height " +
                "\n\t OATS: Rx Antenna scan height " +
                "\n\t GTEM: EUT height " +
                "\n\t Septum height at EUT " +
                "\n\t GTEM: Offset from center line" +
                "\n\t Input Impedence " +
                "\n\t Correction factor " +
                "\n\n\t List of frequencies with corresponding lists of Vx, Vy and Vz " +
                "\n\t (these can be copied and pasted from Excel)" +
                "\n\n Click on the 'Calculate' button.";
            string caption = "GTEM Correlation Help";
            MessageBoxButton buttons = MessageBoxButton.OK;
            MessageBox.Show(message, caption, buttons);
        }


        private void clearBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clearing removes every row together with its results; Refresh then redraws the
            // grid's items.
            measuredDataList.Clear();
            measuredDataGrid.Items.Refresh();
        }
    }
}
