
/*
 * Converts between AccountType values and their text names, so a name read as text can become an
 * enum and back. Any name that convertFromName does not list yields AT_Unknown.
 */
namespace ObneTra
{
    public class AccountTypeConvertor
    {
        /// <summary>
        /// Matching is exact and case-sensitive. A null name matches no case and falls through to
        /// AT_Unknown.
        /// </summary>
        public static AccountType convertFromName(string name) 
        {
            switch(name)
            {
                case "AT_91":             return AccountType.AT_91;
                case "AT_Internal":          return AccountType.AT_Internal;
                case "AT_D":             return AccountType.AT_D;
                case "AT_UCAndroid":             return AccountType.AT_UCAndroid;
                case "AT_UCIOS":             return AccountType.AT_UCIOS;
                case "AT_LeYou":             return AccountType.AT_LeYou;
                case "AT_LeYouAppStore":             return AccountType.AT_LeYouAppStore;
                case "AT_Souqu":             return AccountType.AT_Souqu;
                case "AT_Kaixin":             return AccountType.AT_Kaixin;
                case "AT_MoreFun":             return AccountType.AT_MoreFun;
                case "AT_MoreFunAppStore":             return AccountType.AT_MoreFunAppStore;
            }
            
            return AccountType.AT_Unknown;
        }

        /// <summary>
        /// Enum ToString returns the member name, so convertToName(AccountType.AT_91) gives
        /// "AT_91", which convertFromName maps back to AT_91.
        /// </summary>
        public static string convertToName(AccountType accountType)
        {
            return accountType.ToString();
        }
    }
}
