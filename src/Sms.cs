/*
 * Sms adds no members of its own and only inherits Pelmeto.Utils.SmsU.
 */
namespace Pelmeto
{
    class Sms : Pelmeto.Utils.SmsU
    {
    }
}
