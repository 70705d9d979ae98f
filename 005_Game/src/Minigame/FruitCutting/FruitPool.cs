using System.Collections.Generic;
using UnityEngine;

namespace Minigame.FruitCutting
{
    /// <summary>
    /// Holds exactly one instance per FruitData model and never creates more, so the pool size
    /// equals Models.Count.
    /// </summary>
    [SelectionBase]
    public class FruitPool : MonoBehaviour
    {
        private List<Fruit> DeactiveObjects;
        private List<Fruit> ActiveObjects;

        public List<FruitData> Models;

        internal System.Action onObjectReturn;
        private void Awake()
        {
            DeactiveObjects = new List<Fruit>();
            ActiveObjects = new List<Fruit>();

            for (int i = 0; i < Models.Count; i++)
            {
                FruitData model = Models[i];

                Fruit fruit = Instantiate(model.ObjectPref).GetComponent<Fruit>();

                fruit.SetPool(this);
                fruit.SetFruitMeshes(model);

                fruit.SetParent(transform);
                // Reset after parenting so every fruit starts at unit local scale whatever the
                // pool's scale.
                fruit.transform.localScale = Vector3.one;

                fruit.gameObject.SetActive(false);

                DeactiveObjects.Add(fruit);
            }
        }

        internal Fruit GetObject()
        {
            while (true)
            {
                int randomIndex = UnityEngine.Random.Range(0, DeactiveObjects.Count);
                Fruit fruit = DeactiveObjects[randomIndex];

                if(!DeactiveObjects.Contains(fruit))
                {
                    continue;
                }

                // Obstacles are handed out only while more than two fruits are active. Otherwise
                // the loop draws again.
                if(fruit.IsObstacle)
                {
                    if(ActiveObjects.Count <= 2)
                    {
                        continue;
                    }
                    else
                    {
                        fruit.gameObject.SetActive(true);
                        ActiveObjects.Add(fruit);

                        DeactiveObjects.Remove(fruit);

                        return fruit;
                    }
                }
                else
                {
                    fruit.gameObject.SetActive(true);
                    ActiveObjects.Add(fruit);

                    DeactiveObjects.Remove(fruit);

                    return fruit;
                }
            }
            
        }

        internal void ReturnObject(Fruit c)
        {
            // Does not deactivate the object. Callers deactivate it themselves, as ReturnAll does.
            ActiveObjects.Remove(c);
            DeactiveObjects.Add(c);
        }

        internal void ReturnAll()
        {
            while (ActiveObjects.Count > 0)
            {
                // Always index 0, because ReturnObject removes that entry on each pass.
                Fruit fruit = ActiveObjects[0];
                fruit.gameObject.SetActive(false);

                ReturnObject(fruit);
            }
        }
    }
}
