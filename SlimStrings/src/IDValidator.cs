/*
 * Validates a 5 to 9 digit identity number with a weighted check-digit sum, returning a TzStatus
 * and leaving the matching Hebrew status text in ValidHedStatus.
 */
using System;
using System.Text.RegularExpressions;

namespace SlimStrings
{
   //קלט שגוי – R_ELEGAL_INPUT ,
   //ת.ז. תקינה - R_VALID,
   //ת.ז. לא תקינה - R_NOT_VALID
    public class IDValidator
    {
      public enum TzStatus : int
        {
          R_NOT_VALID = -2,
          R_ELEGAL_INPUT = -1,
          R_VALID = 1 
        }
        /// <summary>
        /// Overwritten by every ValidateID call, so it reflects only the latest result.
        /// </summary>
        public string ValidHedStatus = "";
                 
        public TzStatus ValidateID(string IDNum)
        {
            if(!Regex.IsMatch(IDNum, @"^[0-9]{5,9}\z"))
            { 
              ValidHedStatus = "קלט שגוי";
              return TzStatus.R_ELEGAL_INPUT;
            }

            // Zero-padding to 9 digits keeps the weights aligned from the left; "12345" becomes
            // "000012345".
            if(IDNum.Length < 9)
            {
                while (IDNum.Length < 9)
                {
                    IDNum = '0' + IDNum;
                }  
            }

            //עבור על המספרים
            //בצע אלגוריתם של וידוא ת"ז
            int Sum = 0;
            int Incremental;

            for (int i = 0; i < 9; i++)
            {
                Incremental = Convert.ToInt32(IDNum[i].ToString());

                // Weights alternate 1 and 2; a doubled digit above 9 loses 9, so 7 becomes 14 then
                // 5, the sum of its digits.
                Incremental *= (i % 2) + 1;

                if (Incremental > 9)
                    Incremental -= 9;

                Sum += Incremental;
            }

            if (Sum % 10 == 0)
            {
                ValidHedStatus = "ת.ז. תקינה";
               return TzStatus.R_VALID;
            }
            else
            {
                ValidHedStatus = "ת.ז. לא תקינה";            
                return TzStatus.R_NOT_VALID;
            }
              
        }
    }
}
