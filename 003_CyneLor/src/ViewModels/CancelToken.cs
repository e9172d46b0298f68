/*
 * One static, app-wide flag that the progress dialog's Cancel button sets true.
 */
namespace CyneLor.ViewModels
{
    public class CancelToken
    {
        static public bool Token;
    }
}
