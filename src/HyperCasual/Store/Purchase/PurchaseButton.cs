using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using HyperCasual.Attributes;

namespace HyperCasual.Store.Purchase {
    /// <summary>
    /// Buys one product by id and keeps the button's state and interactability in step with the
    /// store and the manager.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class PurchaseButton : UnityEngine.MonoBehaviour, IPurchaseButton {
        [System.Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<ProductInfo> { }

        [System.Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<ProductInfo, PurchaseManager.Error> { }

        [System.Serializable]
        public class OnChangeButtonState : UnityEvent<ButtonState> { }

        public enum ButtonState {
            Initializing,
            Unpurchased,
            Processing,
            Purchased,
            Error
        }

        [SerializeField] [HideInInspector]
        protected string    unityProductId = default;

        [SerializeField]
        [Disable]
        private     ButtonState state = default;

        [Header("UI (Optional)")]
        [Tooltip("[Optional] Displays the localized title from the app store")]
        [SerializeField]
        protected   Text    titleLabel = default;

        [Tooltip("[Optional] Displays the localized description from the app store")]
        [SerializeField]
        protected   Text    descriptionLabel = default;

        [Tooltip("[Optional] Displays the localized price from the app store")]
        [SerializeField]
        protected   Text    priceLabel = default;

        /// <summary>
        /// The button can be clicked only when both this state flag and the manager flag allow it.
        /// </summary>
        protected   bool    isAvailableByState = false;
        private     Button  _button = default;

        [Tooltip("Event fired after a failed purchase of this product")]
        [SerializeField]
        public      OnChangeButtonState onChangeButtonState = new OnChangeButtonState();

        [Tooltip("Event fired after a successful purchase of this product")]
        [SerializeField]
        public      OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        [Tooltip("Event fired after a failed purchase of this product")]
        [SerializeField]
        public      OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        protected   bool isAvailableByManager = true;

        public string UnityProductId => unityProductId;
        public ButtonState State => state;
        protected Button button {
            get {
                // The Button is fetched lazily, because SetState can run before Start has cached
                // it.
                if (_button == null) {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }


        void Start() {
            button.onClick.AddListener(() => {
                // The state changes to Processing before the purchase call, so a second click
                // cannot start a second purchase.
                SetState(ButtonState.Processing);

                // Try to make the purchase
                PurchaseManager.Instance.Purchase(
                    unityProductId,
                    onSuccess: (ProductInfo p) => {
                        // The state depends on the product type
                        if (p.Type == ProductInfo.ProductType.Consumable) {
                            // A consumable can be bought again, so success returns it to
                            // Unpurchased rather than Purchased.
                            SetState(ButtonState.Unpurchased);
                        } else {
                            SetState(ButtonState.Purchased);
                        }

                        // Event
                        onPurchaseComplete.Invoke(p);
                    },
                    onFailure: (ProductInfo p, PurchaseManager.Error err) => {
                        SetState(ButtonState.Unpurchased);

                        // Event
                        onPurchaseFailed.Invoke(p, err);
                    }
                );
            });

            // Register with the manager.
            UpdateButton();
            // UpdateButton runs before AddButton, and AddButton then applies the manager's current
            // enabled flag.
            PurchaseManager.Instance.AddButton(this);
        }

        void OnDestroy() {
            PurchaseManager.Instance.RemoveButton(this);
        }

        public void UpdateButton() {
            // Without an id or a catalog entry the button stays in Error, which keeps it disabled.
            if (string.IsNullOrEmpty(unityProductId)) {
                Debug.LogError("UnityProductId is empty.");
                SetState(ButtonState.Error);
                return;
            }

            // Do not show, if we cannot find the item in the local catalog.
            ProductInfo productFromCatalog = PurchaseManager.Instance.GetProductInfo(unityProductId);
            if (productFromCatalog == null) {
                Debug.LogErrorFormat("Catalog has no item with id: {0}", unityProductId);
                SetState(ButtonState.Error);
                return;
            }

            // Check the owned status first. If an item is already purchased, we don't need to get the detailed info.
            bool isPurchased = (productFromCatalog.Type != ProductInfo.ProductType.Consumable) && PurchaseManager.Instance.HasProduct(unityProductId);
            if (isPurchased) {
                SetState(ButtonState.Purchased);
            } else {
                SetState(ButtonState.Initializing);
            }

            // The button shows the localized information received from the app store.
            PurchaseManager.Instance.LoadProductInfo(
                unityProductId,
                onSuccess: (ProductInfo p) => {
                    UpdateUI(p);
                    // A purchased button keeps its Purchased state after the labels load. Only
                    // unowned items become clickable here.
                    if (!isPurchased) {
                        SetState(ButtonState.Unpurchased);
                    }
                },
                onFailure: (ProductInfo p, PurchaseManager.Error err) => {
                    // If loading fails, the button goes to Error even when the item was already
                    // shown as Purchased.
                    SetState(ButtonState.Error);
                }
            );
        }

        // ------------------------------------------------
        // IPurchaseButton
        // ------------------------------------------------
        public void EnableButton(bool enable) {
            isAvailableByManager = enable;
            UpdateAvailable();
        }


        // ------------------------------------------------
        // Private functions
        // ------------------------------------------------
        protected void SetState(ButtonState state) {
            // Every state except Unpurchased disables the button.
            this.state = state;

            switch (state) {
            case ButtonState.Initializing:
            case ButtonState.Processing:
            case ButtonState.Purchased:
            case ButtonState.Error:
                isAvailableByState = false;
                break;
            default:
                isAvailableByState = true;
                break;
            }

            UpdateAvailable();
            // Listeners hear about the change only after the button's interactability has been
            // updated.
            onChangeButtonState.Invoke(state);
        }

        protected void UpdateAvailable() {
            button.interactable = isAvailableByState && isAvailableByManager;
        }

        protected void UpdateUI(ProductInfo product) {
            // Each label is optional. Unity's null check on objects skips labels that are
            // unassigned or destroyed.
            if (titleLabel) {
                titleLabel.text = product.LocalizedTitle;
            }
            if (descriptionLabel) {
                descriptionLabel.text = product.LocalizedDescription;
            }
            if (priceLabel) {
                priceLabel.text = product.LocalizedPriceString;
            }
        }
    }
}
