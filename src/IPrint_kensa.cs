using System.Windows.Controls;

namespace BloodTest
{
    internal interface IPrint_kensa
    {
        MainWindow MainWindow { get ;set; }
        Grid Grd1 { get; }
        Grid Grd2 { get; }
        Canvas Cvs1 { get;}

        // pg:0 1頁目 pg:1 2頁目　s:true 印刷時に指定回数目(cnt)のみ印刷する
        void DataSet(int pg, int rp, int cnt,bool s);// 表示データセット　 
    }
}
