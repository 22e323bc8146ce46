using System;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Pelmeto.Utils
{
    /// <summary>
    /// The program's grid: a GridView as MainView, row numbers in the row indicator (counted
    /// from the top, or from the bottom when NumberDirectAsc is false), an indicator wide enough for
    /// the largest number, and, with MeniWidok, a row menu to fit the columns.
    /// </summary>
    public class GridPodstawowy : GridControl
    {
        public bool MeniWidok { get; set; } = true;
        public bool NumberDirectAsc { get; set; } = true;

        public GridPodstawowy()
        {
            GridView mainView = (GridView)MainView;
            mainView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(mainView_CustomDrawRowIndicator);
            mainView.RowCountChanged += new EventHandler(ViewRowCountChanged);
            mainView.PopupMenuShowing += new PopupMenuShowingEventHandler(mainView_PopupMenuShowing);
        }

        public void mainView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null && e.RowHandle >= 0)
                e.Info.DisplayText = (NumberDirectAsc ? e.RowHandle + 1 : view.RowCount - e.RowHandle).ToString();
        }

        public void ViewRowCountChanged(object sender, EventArgs e)
        {
            GridView view = sender as GridView;
            if (view != null)
                view.IndicatorWidth = 24 + 8 * view.RowCount.ToString().Length;
        }

        private void mainView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            if (!MeniWidok || view == null || e.Menu == null)
                return;
            e.Menu.Items.Add(new DXMenuItem("Dopasuj szerokość kolumn", (s, a) => view.BestFitColumns()));
        }
    }
}
