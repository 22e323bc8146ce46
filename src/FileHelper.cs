/*
 * Exposes FileHelperU's members under the name Pelmeto.FileHelper and adds nothing of its own.
 */
namespace Pelmeto
{
    class FileHelper : Pelmeto.Utils.FileHelperU
    {
       
    }
}
