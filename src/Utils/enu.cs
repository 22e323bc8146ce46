namespace Pelmeto.Utils
{
    /// <summary>Shared enums with their labels; the program's labels (DisplayLabels) build on it.</summary>
    public class enu
    {
        /// <summary>A yes/no filter; 0 means no filter.</summary>
        public enum TakNieWszystkie { Wszystkie = 0, Tak = 1, Nie = 2 }

        public static string Get(TakNieWszystkie item)
        {
            switch (item)
            {
                case TakNieWszystkie.Tak: return "Tak";
                case TakNieWszystkie.Nie: return "Nie";
                default: return "(wszystkie)";
            }
        }
    }
}
