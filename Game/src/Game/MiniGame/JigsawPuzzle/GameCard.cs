/*
 * Keeps a numbered, coloured puzzle card that knows its target slot and whether it sits there.
 * Move swaps two cards with one DOTween sequence: both jump at once, and a final callback snaps
 * each card to the other's old place through SetPosition, which refreshes IsOnCorrectPosition.
 * Select puts a clone named Helper in this card's place, with this card's current position as its
 * target, and then destroys this card.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Game.MiniGame.JigsawPuzzle
{
    public class GameCard : MonoBehaviour
    {
        [SerializeField] private TextMeshPro TextMesh;

        public Vector3 TargetPosition;
        private Vector3 CurrectPosition;

        public bool IsOnCorrectPosition;

        public bool IsSelected;

        public void Init(int currentId, Vector3 targetPosition, Color color)
        {
            TextMesh.text = currentId.ToString();
            // Only x and y are kept, so the stored target's z is always 0.
            TargetPosition = new Vector3(targetPosition.x, targetPosition.y);
            GetComponent<SpriteRenderer>().color = color;
        }

        public GameCard Select()
        {
            var card = Instantiate(this, transform.parent);
            card.name = "Helper";
            Vector3 cardPosition = GetPosition();
            card.Init(0, cardPosition, GetComponent<SpriteRenderer>().color);
            card.gameObject.SetActive(true);
            UnSelect();
            return card;
        }

        public void UnSelect()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Swaps places with card: both jump y high to the other's place in 0.4 s.
        /// </summary>
        public Sequence Move(GameCard card, float y)
        {
            Vector3 position = GetPosition();
            Vector3 cardPosition = card.GetPosition();
            Sequence sq = DOTween.Sequence();
            sq.Append(transform.DOJump(cardPosition, y, 1, 0.4f));
            sq.Join(card.transform.DOJump(position, y, 1, 0.4f));
            // The jumps move the transforms but leave IsOnCorrectPosition stale. Once both cards
            // land, this callback sets their exact end positions and refreshes the flag.
            sq.AppendCallback(() =>
            {
                SetPosition(cardPosition);
                card.SetPosition(position);
            });

            return sq;
        }

        private bool IsOnTheCorrectPosition(Vector3 position)
        {
            // This is an exact comparison of x and y only, so a card at (1, 2, 5) counts as placed
            // for a target of (1, 2, 0).
            return (Vector2)position == (Vector2)TargetPosition;
        }

        private bool IsOnTheCorrectPosition()
        {
            return IsOnTheCorrectPosition(GetPosition());
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
            IsOnCorrectPosition = IsOnTheCorrectPosition();
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }
    }
}
