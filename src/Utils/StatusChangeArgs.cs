namespace Pelmeto.Utils
{
    /// <summary>The state of the connection to Subiekt GT: connected, its operator and company.</summary>
    public class StatusChangeArgs
    {
        public bool Polaczony;
        public string Operator = "";
        public string Podmiot = "";
    }
}
