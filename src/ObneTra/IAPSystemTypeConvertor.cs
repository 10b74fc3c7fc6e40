/*
 * Maps each account type to the in-app purchase system used to pay for it. Several account types
 * share IAPST_AppStore, and any account type not listed falls back to IAPST_Unknown.
 */
using UnityEngine;

namespace ObneTra
{
    public class IAPSystemTypeConvertor
    {
        /// <summary>
        /// Six account types map to IAPST_AppStore: AT_Internal, AT_LeYouAppStore, AT_Kaixin,
        /// AT_MoreFun, AT_MoreFunAppStore and AT_AppStore. Each remaining listed type maps to a
        /// system of its own.
        /// </summary>
        public static IAPSystemType convertFromAccountType(AccountType accountType)
        {
            switch (accountType)
            {
                case AccountType.AT_91:     return IAPSystemType.IAPST_91;
                case AccountType.AT_Internal:  return IAPSystemType.IAPST_AppStore;
                case AccountType.AT_D:     return IAPSystemType.IAPST_DAndroid;
                case AccountType.AT_UCAndroid:     return IAPSystemType.IAPST_UCAndroid;
                case AccountType.AT_UCIOS:     return IAPSystemType.IAPST_UCIOS;
                case AccountType.AT_LeYou:     return IAPSystemType.IAPST_LeYou;
                case AccountType.AT_LeYouAppStore: return IAPSystemType.IAPST_AppStore;
                case AccountType.AT_Souqu:     return IAPSystemType.IAPST_Souqu;
                case AccountType.AT_Kaixin:     return IAPSystemType.IAPST_AppStore;
                case AccountType.AT_MoreFun: return IAPSystemType.IAPST_AppStore;
                case AccountType.AT_MoreFunAppStore: return IAPSystemType.IAPST_AppStore;
                   
                case AccountType.AT_TBTIOS:
                    return IAPSystemType.IAPST_TBTIOS;
                case AccountType.AT_PPIOS:
                    return IAPSystemType.IAPST_PPIOS;
                case AccountType.AT_AppStore:
                    return IAPSystemType.IAPST_AppStore;
                    
                case AccountType.AT_OppoAndroid:
                    return IAPSystemType.IAPST_OppoAndroid;
                case AccountType.AT_MiAndroid:
                    return IAPSystemType.IAPST_MiAndroid;
                case AccountType.AT_360Android:
                    return IAPSystemType.IAPST_360Android;
                case AccountType.AT_LenovoAndroid:
                    return IAPSystemType.IAPST_LenovoAndroid;
 
              
            }

            // Reached for AT_Unknown and for any value without a case, so a new account type needs
            // a case here to get a real system.
            return IAPSystemType.IAPST_Unknown;
        }
    }
}
