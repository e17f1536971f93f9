/*
 * Contract for print pages: an owning main window, two grids, a canvas and a DataSet fill method.
 */
using System.Windows;
using System.Windows.Controls;

namespace BloodTest
{
    interface print_kensa
    {
        MainWindow mainWindow { set; get; }
        Grid Grd1 { get; }
        Grid Grd2 { get; }
        Canvas Cvs1 { get; }
        void DataSet(int pg, int rp, int cnt, bool s);
    };

}
