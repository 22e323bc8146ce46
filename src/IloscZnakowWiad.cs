/*
 * Holds two counters and a message; IlZnakIlWiad joins the counters as "a/b", e.g. 160/1.
 */
using System;

namespace Pelmeto
{
    class IloscZnakowWiad
    {
        public int IloscZnakow = 0;
        public int IloscWiad = 0;
        public String Msg = "";
        public string IlZnakIlWiad()
        {
            return IloscZnakow.ToString() + "/" + IloscWiad.ToString();
        }
    }
}
