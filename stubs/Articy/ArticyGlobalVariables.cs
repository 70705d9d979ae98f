// Stand-in for the global variables Articy generates from a story project: the FidgetTrading variable set, as plain state.
namespace Articy.GlobalVariables
{
    public class ArticyGlobalVariables
    {
        public static ArticyGlobalVariables Default { get; } = new ArticyGlobalVariables();

        public FidgetTradingVariables FidgetTrading { get; } = new FidgetTradingVariables();
    }

    public class FidgetTradingVariables
    {
        public int DealGoodThreshold { get; set; }
        public int DealNeutralThreshold { get; set; }
        public int LastTradeType { get; set; }
        public float LastTradeResult { get; set; }
        public float LastTradeResultModified { get; set; }
    }
}
