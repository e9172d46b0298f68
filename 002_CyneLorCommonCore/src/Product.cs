/*
 * The field is static but not readonly, so any code can reassign the CyneLor value.
 */
namespace CyneLor.Common.Core
{
    public class Product
    {
        public static string CyneLor = "4";
    }
}
