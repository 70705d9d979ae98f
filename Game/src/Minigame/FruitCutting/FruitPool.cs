using System.Collections.Generic;
using System.Linq;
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

        // The stack being cut, bottom first: the level's fruits under the pool, then those the pool adds
        internal List<Fruit> CurrentFruits { get; } = new List<Fruit>();
        internal int CurrentHeight => CurrentFruits.Count;

        // Fruits cut off the stack so far, obstacles not counted
        internal int FruitCount { get; private set; }

        private const float Spacing = 0.5f;
        private List<Fruit> _models;

        private void Awake()
        {
            DeactiveObjects = new List<Fruit>();
            ActiveObjects = new List<Fruit>();
            _models = new List<Fruit>();

            foreach (Fruit fruit in GetComponentsInChildren<Fruit>())
            {
                fruit.SetPool(this);
                CurrentFruits.Add(fruit);
            }
            Stack();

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
                _models.Add(fruit);
            }
        }

        // Heights and places follow the order of the stack
        private void Stack()
        {
            for (int i = 0; i < CurrentFruits.Count; i++)
            {
                CurrentFruits[i].Index = i;
                CurrentFruits[i].transform.localPosition = Vector3.up * (i * Spacing);
            }
        }

        private void Place(Fruit fruit, List<Fruit> stack, int index)
        {
            fruit.gameObject.SetActive(true);
            DeactiveObjects.Remove(fruit);
            ActiveObjects.Add(fruit);

            stack.Insert(index, fruit);
            Stack();
            fruit.OnCreated?.Invoke(fruit.Index);
        }

        // A random stack index up to heightIndex, an obstacle's only when canBeObstacle
        internal int GetRandomFruitIndex(int heightIndex, bool canBeObstacle)
        {
            List<int> indices = Enumerable.Range(0, Mathf.Min(heightIndex + 1, CurrentFruits.Count))
                .Where(i => canBeObstacle || !CurrentFruits[i].IsObstacle).ToList();
            return indices[Random.Range(0, indices.Count)];
        }

        // Puts a spare obstacle in the stack at index, at most at the given height
        internal void CreateObstacle(int height, int index)
        {
            Fruit obstacle = DeactiveObjects.FirstOrDefault(x => x.IsObstacle);
            if (obstacle != null)
                Place(obstacle, CurrentFruits, Mathf.Min(index, height, CurrentFruits.Count));
        }

        // Fills the stack up to height with spare fruits of the given models (any when none are given),
        // on top or from heightIndex up
        internal void GenerateFruit((int level, List<Fruit> fruits) stack, int height = 12, int[] models = null, int heightIndex = -1)
        {
            foreach (Fruit fruit in DeactiveObjects.ToArray())
            {
                if (stack.fruits.Count >= height)
                    break;

                // A placed fruit's OnCreated may have fed the stack already, so the spares left are checked again
                if (!DeactiveObjects.Contains(fruit) || fruit.IsObstacle || models != null && !models.Contains(_models.IndexOf(fruit)))
                    continue;

                Place(fruit, stack.fruits, heightIndex < 0 ? stack.fruits.Count : Mathf.Min(heightIndex, stack.fruits.Count));
            }
        }

        // The level's stack again, none of it cut, the spares put away and the count from zero
        internal void ResetAll()
        {
            ReturnAll();
            foreach (Fruit fruit in GetComponentsInChildren<Fruit>(true))
                fruit.ResetAll();
            CurrentFruits.Clear();
            CurrentFruits.AddRange(GetComponentsInChildren<Fruit>(true).Except(_models));
            Stack();
            FruitCount = 0;
        }

        // The knife goes through the stack's closest one, which is returned
        internal Fruit CutClosestFruit()
        {
            Fruit fruit = CurrentFruits.FirstOrDefault(x => x.IsClosest());
            fruit?.CutThrough(false);
            return fruit;
        }

        // Cut ones leave the stack; each fruit among them counts
        internal void CheckFruits()
        {
            foreach (Fruit fruit in CurrentFruits.Where(x => x.IsCut).ToArray())
            {
                CurrentFruits.Remove(fruit);
                if (!fruit.IsObstacle)
                    FruitCount++;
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
                // the loop draws again, and with only obstacles left there is nothing to hand out.
                if(fruit.IsObstacle)
                {
                    if(ActiveObjects.Count <= 2)
                    {
                        if (DeactiveObjects.All(x => x.IsObstacle))
                            return null;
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
