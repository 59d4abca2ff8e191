/*
 * Shows a prompt with an item's icon, name and price, and reports through the callback given to
 * Ask whether the item was bought. Ask arms _isAsking, and only the first Buy or Cancel click
 * after it acts. Cancel answers false at once, while Buy hands answer to CoinSystem.UseCoin along
 * with the price. answer hides the page and then invokes the stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace StorySystem
{
    /// <summary>
    /// Asks whether to buy an item with coins; the answer runs once.
    /// </summary>
    public class Story_ShopPage : MonoBehaviour
    {
        [SerializeField]
        private GameObject _obj;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _priceText;

        private int _price;
        private Action<bool> _end;
        private bool _isAsking;

        public void Ask(Sprite icon, string name, int coinPrice, Action<bool> end)
        {
            _price = coinPrice;
            _end = end;
            _isAsking = true;
            _icon.sprite = icon;
            _nameText.text = name;
            _priceText.text = MathHelper.GetStringWithComma(coinPrice);
            _obj.SetActive(true);
        }

        public void Deactive()
        {
            _obj.SetActive(false);
        }

        public void OnBuyClick()
        {
            if (!_isAsking)
                return;
            // The flag is cleared before the coin call, so a second Buy click while that call is
            // pending does nothing.
            _isAsking = false;
            // Too few coins answers false.
            CoinSystem.Instance.UseCoin(_price, true, answer);
        }

        public void OnCancelClick()
        {
            if (!_isAsking)
                return;
            _isAsking = false;
            answer(false);
        }

        void answer(bool bought)
        {
            Deactive();
            _end?.Invoke(bought);
        }
    }
}
