using System.Collections.Generic;
using System.ComponentModel;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Background worker run by FrmPasekPostepu: ListaObiektow carries the work's arguments, in the
    /// order the DoWork handler reads them; progress is reported with a text as UserState.
    /// </summary>
    public class WorkerPasek : BackgroundWorker
    {
        public List<object> ListaObiektow = new List<object>();

        public WorkerPasek()
        {
            WorkerReportsProgress = true;
        }
    }
}
