using UnityEngine;

namespace Game.Data
{
    /// <summary>
    /// The table pairs that cleaned tables are refilled from, loaded once from Resources.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(TableCuttingData), menuName = "Data/Table Cutting Data")]
    public class TableCuttingData : ScriptableObject
    {
        [SerializeField] private TableCuttingMiniGame.TablePair[] tablePairs;

        private static TableCuttingData _instance;

        private static TableCuttingData Instance =>
            _instance != null ? _instance : _instance = Resources.Load<TableCuttingData>(nameof(TableCuttingData));

        public static int TablePairCount => Instance.tablePairs.Length;

        /// <summary>
        /// Indices wrap around the list both ways, so every level finds a pair: with 4 pairs, -1 gives
        /// the last and 5 the second.
        /// </summary>
        public static TableCuttingMiniGame.TablePair GetTablePair(int index)
        {
            var count = TablePairCount;
            return Instance.tablePairs[(index % count + count) % count];
        }
    }
}
