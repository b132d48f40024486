/*
 * Controls a Unity button that asks PurchaseManager to restore earlier purchases. Awake checks
 * whether the platform supports restoring. If it does, the button registers with
 * PurchaseManager.Instance and stays registered until OnDestroy. If it does not, the configured
 * ActionOnNonSupported is applied instead. Whether the button is interactable comes from three
 * flags: platform support, no restore in progress, and the value last passed to EnableButton.
 * Every change to these flags goes through UpdateAvailable.
 */
using UnityEngine.UI;
using UnityEngine;

namespace HyperCasual.Store.Purchase
{
    [RequireComponent(typeof(Button))]
    public class RestoreButton : MonoBehaviour, IPurchaseButton
    {
        public enum ActionOnNonSupported
        {
            None,
            DisableButtonInteractive,
            DeactivateGameObject,
            DestroyGameObject,
        }

        private Button _button;

        protected Button button {
            get {
                if (_button == null) {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }
        
        /// <summary>
        /// Set once in Awake. OnDestroy also reads it, so only a button that registered with
        /// PurchaseManager unregisters.
        /// </summary>
        protected bool isAvailableBySupported = false;

        [SerializeField]
        protected ActionOnNonSupported actionOnNonSupported = ActionOnNonSupported.DeactivateGameObject;
        
        protected bool isAvailableByRestoring = true;
        
        protected bool isAvailableByManager = true;

        protected void Awake()
        {
			isAvailableBySupported = PurchaseManager.IsPlatformToRestore();
            if (isAvailableBySupported)
            {
                PurchaseManager.Instance.AddButton(this);
                UpdateAvailable();
            }
            else
            {
                // The None option matches no case, so an unsupported button keeps its normal
                // state.
                switch (actionOnNonSupported)
                {
                    case ActionOnNonSupported.DisableButtonInteractive:
                        button.interactable = false;
                        break;
                    case ActionOnNonSupported.DeactivateGameObject:
                        gameObject.SetActive(false);
                        break;
                    case ActionOnNonSupported.DestroyGameObject:
                        Destroy(gameObject);
                        break;
                }
            }
        }

        protected void Start()
        {
            // A click locks the button until RestorePurchases calls back. The success and error
            // callbacks both unlock it, so a failed restore does not leave the button dead.
            button.onClick.AddListener(() =>
            {
                isAvailableByRestoring = false;
                UpdateAvailable();

                PurchaseManager.Instance.RestorePurchases(() => {
                    isAvailableByRestoring = true;
                    UpdateAvailable();
                }, (err) => {
                    isAvailableByRestoring = true;
                    UpdateAvailable();
                });
            });
        }

        protected void OnDestroy()
        {
            if (isAvailableBySupported)
            {
                PurchaseManager.Instance.RemoveButton(this);
            }
        }

        protected void UpdateAvailable()
        {
            // All three conditions must hold. For example, a click during a restore leaves
            // isAvailableByRestoring false, so EnableButton(true) still keeps the button locked.
            button.interactable = isAvailableBySupported && isAvailableByRestoring && isAvailableByManager;
        }

        public void UpdateButton() {}

        public void EnableButton(bool enable)
        {
            isAvailableByManager = enable;
            UpdateAvailable();
        }
    }
}
