/*
 * Asks the Java notch manager whether the screen has a notch; false in the editor or when the call
 * fails.
 */
namespace com.bribevex.nativecode.android
{
    //刘海全面屏管理
    public class NotchInScreenManager : JavaClassStaticAgent<NotchInScreenManager>
    {
        protected override string JavaClassName
        {
            get { return "com.dallezo.unitynativecode.notchInScreen.NotchInScreenManager"; }
        }

        public static bool IsNotchInScreen()
        {
            return Singleton.CallStatic<bool>("IsNotchInScreen");
        }
    }
}
