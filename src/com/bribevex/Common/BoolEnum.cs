/*
 * Names the integer values 0 and 1 as False and True.
 */
namespace com.bribevex.Common
{
    public enum BoolEnum
    {
        False = 0,
        True = 1,
    }
}
