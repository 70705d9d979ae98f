// Stand-in for the ZalnoRo run-analytics SDK (ZalnoRo.Sdk.RunAnalytics): no network; the events the game logs are kept in order.
using System.Collections.Generic;
using System.Globalization;

namespace ZalnoRo.Sdk.RunAnalytics
{
    public class RunAnalytics
    {
        public static RunAnalytics Instance { get; } = new RunAnalytics();

        /// <summary>The events logged so far, as "Group.Event" with any value after a space.</summary>
        public List<string> Events { get; } = new List<string>();

        public MiniGamesEvents MiniGames { get; }

        private RunAnalytics() => MiniGames = new MiniGamesEvents(Events);
    }

    public class MiniGamesEvents
    {
        public InteractionEvents Interaction { get; }
        internal MiniGamesEvents(List<string> log) => Interaction = new InteractionEvents(log);
    }

    public class InteractionEvents
    {
        public FidgetTradingEvents FidgetTrading { get; }
        internal InteractionEvents(List<string> log) => FidgetTrading = new FidgetTradingEvents(log);
    }

    public class FidgetTradingEvents
    {
        public DenyEvents Deny { get; }
        public TradeEvents Trade { get; }
        public ThrowEvents Throw { get; }
        public JealousyEvents Jealousy { get; }

        internal FidgetTradingEvents(List<string> log)
        {
            Deny = new DenyEvents(log);
            Trade = new TradeEvents(log);
            Throw = new ThrowEvents(log);
            Jealousy = new JealousyEvents(log);
        }
    }

    public class DenyEvents
    {
        private readonly List<string> _log;
        internal DenyEvents(List<string> log) => _log = log;
        public void Trade() => _log.Add("FidgetTrading.Deny.Trade");
    }

    public class TradeEvents
    {
        private readonly List<string> _log;
        internal TradeEvents(List<string> log) => _log = log;
        public void Trade() => _log.Add("FidgetTrading.Trade.Trade");
    }

    public class ThrowEvents
    {
        private readonly List<string> _log;
        internal ThrowEvents(List<string> log) => _log = log;
        public void Throw() => _log.Add("FidgetTrading.Throw.Throw");
    }

    public class JealousyEvents
    {
        private readonly List<string> _log;
        internal JealousyEvents(List<string> log) => _log = log;
        public void Jealousy(float perfectStreak) => _log.Add("FidgetTrading.Jealousy.Jealousy " + perfectStreak.ToString(CultureInfo.InvariantCulture));
    }
}
