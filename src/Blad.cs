/*
 * Holds one message tied to a span of text: a start index, a length and the message.
 */
using System;

namespace Pelmeto
{
    class Blad
    {
        public int Index = -1;
        public int Length = 0;
        public String Msg = "";

        public Blad() { }

        public Blad(int index, int length, String msg)
        {
            this.Index = index;
            this.Length = length;
            this.Msg = msg;
        }
    }
}
