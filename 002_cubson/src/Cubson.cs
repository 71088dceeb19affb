/*
 * Runs one command line through a new MyCUI and returns its result.
 */
using ZendeNo.ExtoolsD;

namespace cubson
{
    public class Cubson
    {
        public static bool Run(string line)
        {
            MyCUI cui = new MyCUI();
            return cui.Run(line);
        }
    }
}
