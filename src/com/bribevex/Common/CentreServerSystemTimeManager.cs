/*
 * Centre-server clock, inheriting all behaviour from SystemTimeManager unchanged.
 */
namespace com.bribevex.Common
{
    public class CentreServerSystemTimeManager : SystemTimeManager
    {
    }
}
