/*
 * Holds one parent figure's animator and clothing objects and switches clothing pieces on or off
 * at random. RandomizeClothes gives every shoe, t-shirt and leg object, plus the jacket and
 * glasses, its own 20 percent roll. DisableClothes and RandomActivation let a caller hide a whole
 * group or roll one piece at another chance.
 */
using UnityEngine;

namespace Game.MiniGame.ParentSwiping
{
    public class Parent : MonoBehaviour
    {
        public Animator animator;
        public GameObject[] shoes;
        public GameObject[] tShirts;
        public GameObject[] legs;
        public GameObject jacket;
        public GameObject glasses;

        public void RandomizeClothes()
        {
            foreach (var item in shoes)
            {
                RandomActivation(item, 20f);
            }
            
            foreach (var item in tShirts)
            {
                RandomActivation(item, 20f);
            }
            
            foreach (var item in legs)
            {
                RandomActivation(item, 20f);
            }
            
            RandomActivation(jacket, 20f);
            RandomActivation(glasses, 20f);
        }

        public void DisableClothes(GameObject[] clothes)
        {
            foreach (var item in clothes)
            {
                item.SetActive(false);
            }
        }

        public void RandomActivation(GameObject obj, float chance)
        {
            // The chance is a percentage: with 20, the object is active when the draw lands below
            // 20, about one call in five.
            obj.SetActive(Random.Range(0f, 100f) < chance);
        }
    }
}
