/*
 * Three public integer constants; the class itself holds no state.
 */
namespace TORTELIO.PrintBarrier
{ 
    public class CGroupConfig
    {
        public const int MAXBIT = 6;
        public const int MAXLEVEL = 100;
        public const int MAXLENGTH = 600;

        public CGroupConfig ()
        {
        }
        
    }
}
