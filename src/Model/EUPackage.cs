/*
 * Declares an empty package type with only a parameterless constructor.
 */
namespace ExcelToEcore.Model
{
    public class EUPackage
    {
        public EUPackage()
        {
        }
    }
}
