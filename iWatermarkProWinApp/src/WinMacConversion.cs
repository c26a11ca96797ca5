/*
 * Converts text-alignment codes between the Windows float form and the Mac integer form; 1 and 2
 * swap places, and any other value maps to 0.
 */
namespace iWatermarkProWinApp
{
    public static class WinMacConversion
    {
        public static float ToWindowTextAlignment(int textAlignment)
        {
            switch (textAlignment)
            {
                case 1:
                    return 2.0f;
                case 2:
                    return 1.0f;
                default:
                    return 0.0f;
            }
        }

        public static int ToMacTextAlignment(float textAlignment)
        {
            // Exact float comparison, so only exactly 1.0 or 2.0 maps to a non-zero code.
            if (textAlignment == 1.0f)
                return 2;            
            else if (textAlignment == 2.0f)
                return 1;
            else
                return 0;
        }
    }
}
