namespace Pelmeto.Utils
{
    public class ConstU
    {
        /// <summary>The entry of a list that means nothing is chosen (value 0).</summary>
        public const string NieWybrCombo = "(nie wybrano)";
    }
}
