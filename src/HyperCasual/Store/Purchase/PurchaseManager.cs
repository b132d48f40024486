using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasual.Store.Purchase {
    public partial class PurchaseManager : SettingsObject<PurchaseManager>, IInitializable, IPurchaseAdapter {
        // ------------------------------------------------
        // Private variables
        // ------------------------------------------------
        private const string PurchaseDataKey = "PurchaseDataKey";
        /// <summary>
        /// Persists owned non-consumable product ids and forwards store calls to the Unity IAP
        /// adapter.
        /// </summary>
        private IPurchaseAdapter adapter;

        [Serializable]
        private class PurchaseData {
            public List<string> PurchasedProducts = new List<string>();
        }
        [NonSerialized]
        private PurchaseData data;


        // ------------------------------------------------
        // Initialization
        // ------------------------------------------------
        public void Init() {
            // Init runs only once. The saved data must load before HasProduct is called, and the
            // adapter must exist before any store call.
            if (IsInitialized) {
                return;
            }
            IsInitialized = true;

            LoadData();

            // Initialize an adapter for an app store manager
            adapter = new Adapters.UnityIapPurchaseAdapter();
        }


        // ------------------------------------------------
        // Buttons
        // ------------------------------------------------
        public void AddButton(IPurchaseButton button) {
            // The list holds no duplicates, so a button added twice is still updated once.
            if (!buttons.Contains(button)) {
                buttons.Add(button);
            }

            // We need to update the newly added button’s state because all buttons have been updated before it is in the list.
            button.EnableButton(isAvailableButton);
        }

        public bool RemoveButton(IPurchaseButton button) {
            return buttons.Remove(button);
        }

        /// <summary>
        /// Called after a purchase or restore succeeds so every button reloads its owned status and
        /// labels.
        /// </summary>
        private void UpdateAllButtons() {
            foreach (IPurchaseButton button in buttons) {
                button.UpdateButton();
            }
        }

        private void EnableAllButtons() {
            isAvailableButton = true;

            foreach (IPurchaseButton button in buttons) {
                button.EnableButton(isAvailableButton);
            }
        }

        private void DisableAllButtons() {
            isAvailableButton = false;

            foreach (IPurchaseButton button in buttons) {
                button.EnableButton(isAvailableButton);
            }
        }


        // ------------------------------------------------
        // Public functions
        // ------------------------------------------------

        // IInitializable
        bool IInitializable.IsInitialized => IsInitialized;

        public bool HasProduct(string unityProductId) {
            // Throws if Init has not run, because data is null until then.
            return data.PurchasedProducts.Contains(unityProductId);
        }

        public ProductInfo GetProductInfo(string unityProductId) {
            return adapter.GetProductInfo(unityProductId);
        }


        // ------------------------------------------------
        // IPurchaseAdapter
        // ------------------------------------------------
        public void LoadProductInfo(string unityProductId, Action<ProductInfo> onSuccess, Action<ProductInfo, PurchaseManager.Error> onFailure) {
            if (onSuccess == null) {
                throw new ArgumentNullException("onSuccess");
            }

            if (onFailure == null) {
                throw new ArgumentNullException("onFailure");
            }

            adapter.LoadProductInfo(
                unityProductId,
                onSuccess: onSuccess,               // No need to wrap these calls with functions of the manager that we don't need to do anything especially
                onFailure: onFailure
            );
        }

        public void LoadProductsInfo(Action<ProductInfo[]> onSuccess, Action<Error> onFailure) {
            if (onSuccess == null) {
                throw new ArgumentNullException("onSuccess");
            }

            if (onFailure == null) {
                throw new ArgumentNullException("onFailure");
            }

            adapter.LoadProductsInfo(
                onSuccess: onSuccess,               // No need to wrap these calls with functions of the manager that we don't need to do anything especially
                onFailure: onFailure
            );
        }

        public void Purchase(string unityProductId, Action<ProductInfo> onSuccess, Action<ProductInfo, PurchaseManager.Error> onFailure) {
            if (onSuccess == null) {
                throw new ArgumentNullException("onSuccess");
            }

            if (onFailure == null) {
                throw new ArgumentNullException("onFailure");
            }

            // Every button stays disabled until the adapter calls back, so only one purchase can
            // be in flight.
            DisableAllButtons();

            // Add an internal action as a wrapper to call functions of the manager when method succeeds.
            Action<ProductInfo> onSuccessForAdapter = (ProductInfo p) => {
                // Buttons are enabled before UpdateAllButtons runs, because SetState reads the
                // manager flag that is restored here.
                EnableAllButtons();
                UpdateAllButtons();
                onSuccess?.Invoke(p);
            };

            Action<ProductInfo, PurchaseManager.Error> onFailureForAdapter = (ProductInfo p, PurchaseManager.Error err) => {
                EnableAllButtons();
                // A failure re-enables the buttons but does not refresh their states. The pressed
                // button resets itself.
                onFailure?.Invoke(p, err);
            };

            adapter.Purchase(unityProductId, onSuccessForAdapter, onFailureForAdapter);
        }

        public void RestorePurchases(Action onSuccess, Action<Error> onFailure) {
            if (onSuccess == null) {
                throw new ArgumentNullException("onSuccess");
            }

            if (onFailure == null) {
                throw new ArgumentNullException("onFailure");
            }

            // Every early return below re-enables the buttons before reporting the failure, so the
            // buttons never stay disabled.
            DisableAllButtons();

            // If the platform is not iOS or macOS, we don't try to restore purchases.
            if (!IsPlatformToRestore()) {
                EnableAllButtons();
                onFailure(Error.NotSupported);
                return;
            }

            // If there is no internet connection, we can't restore purchases.
            if (!ApplicationStatusDetector.HasNetworkConnection()) {
                EnableAllButtons();
                onFailure(Error.NetworkUnavailable);
                return;
            }

            // Add an internal action as a wrapper to call functions of the manager when method succeeds.
            Action onSuccessForAdapter = () => {
                EnableAllButtons();
                UpdateAllButtons();
                onSuccess?.Invoke();
            };

            Action<Error> onFailureForAdapter = (Error err) => {
                EnableAllButtons();
                onFailure?.Invoke(err);
            };

            adapter.RestorePurchases(onSuccessForAdapter, onFailureForAdapter);
        }


        // ------------------------------------------------
        // Public functions
        // ------------------------------------------------
        public static bool IsPlatformToRestore() {
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
        }


        // ------------------------------------------------
        // Private functions
        // ------------------------------------------------
        private void LoadData() {
            data = IOUtility.PlayerPrefs.LoadEncryptedObject<PurchaseData>(PurchaseDataKey);
            if (data == null) {
                data = new PurchaseData();
            }
        }

        private void SaveData() {
            IOUtility.PlayerPrefs.SaveEncryptedObject(PurchaseDataKey, data);
        }

        /// <summary>
        /// Only non-consumables are saved. A product id already stored is not added again, and
        /// nothing is written to storage in that case.
        /// </summary>
        public void RegisterPurchasedProduct(ProductInfo product) {
            // Do not save the data for a consumable product intentionally
            if (product.Type == ProductInfo.ProductType.Consumable) {
                return;
            }

            var unityProductId = product.UnityProductId;
            if (data.PurchasedProducts.Contains(unityProductId)) {
                return;
            }

            data.PurchasedProducts.Add(unityProductId);
            SaveData();
        }

        [ContextMenu("Reset PurchasedData")]
        public void ResetData() {
            IOUtility.PlayerPrefs.DeleteEncryptedKey(PurchaseDataKey);
            data = new PurchaseData();
        }


        // ------------------------------------------------
        // Enums
        // ------------------------------------------------
        public enum Error {
            Processing,
            FailedToInitalize,
            InvalidItem,
            NetworkUnavailable,
            NotSupported,
            DeviceSettingsUnavailable,
            StoreError,
            UserCancelled,
            Unknown
        }


        // ------------------------------------------------
        // Private variables
        // ------------------------------------------------
        [NonSerialized]
        private List<IPurchaseButton> buttons = new List<IPurchaseButton>();
        [NonSerialized]
        private     bool                    isAvailableButton = true;
    }
}
