/*
 * Returns one of two fixed length values, held in private static fields: 1 when isAllStar is true
 * and 5 otherwise.
 */
namespace Game
{
    internal static class eUniformExtension
    {
        private static int kUniformLengthStandard = 5;
        private static int kUniformLengthAllStar = 1;

        public static int GetLength(bool isAllStar)
        {
			if (isAllStar) 
			{
				return kUniformLengthAllStar;
			} 
			else 
			{
				return kUniformLengthStandard;
			}
        }
    }
}
