namespace Pelmeto.Utils
{
    /// <summary>
    /// Connection parameters of the database: server, database, Windows authentication (msAutenty) or SQL
    /// Server user and password; the password is kept encoded (SzyfrHaslaU).
    /// </summary>
    public class Config
    {
        public string msServer = "";
        public string msDatabase = "";
        public bool msAutenty;
        public string msUser = "";
        public string msPassword = "";
    }
}
