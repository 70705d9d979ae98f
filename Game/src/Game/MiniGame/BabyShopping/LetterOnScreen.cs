/*
 * One slot on the monitor's screen: SetLetter writes its character, and ToggleLetter shows or
 * hides the pressed-letter object.
 */
using TMPro;
using UnityEngine;

namespace Game.MiniGame.BabyShopping
{
    public class LetterOnScreen : MonoBehaviour
    {
        public TextMeshPro holderLetter;
        public GameObject pressedLetterParent;

        public void SetLetter(char letter)
        {
            holderLetter.text = letter.ToString();
        }

        public void ToggleLetter(bool toggle)
        {
            pressedLetterParent.SetActive(toggle);
        }
    }
}
