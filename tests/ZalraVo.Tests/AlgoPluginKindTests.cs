/*
 * Checks two conversions into the terminal's plugin model. The server's Robot type and the
 * engine's TradeBot type must both become the terminal's TradeBot, and three server plugin states
 * must map to terminal states whose running and stopped flags the bot commands read.
 */
using Xunit;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using PublicApi = ZalraVo.Algo.Server.PublicAPI;
using ServerState = ZalraVo.Algo.Server.PublicAPI.PluginModelInfo.Types.PluginState;

namespace ZalraVo.Tests
{
    public class AlgoPluginKindTests
    {
        /// <summary>
        /// The backtester and the setup dialog list TradeBot plugins: the server's robots and the
        /// local engine's trade bots must both be that.
        /// </summary>
        [Fact]
        public void ServerRobotAndLocalTradeBot_AreTheTerminalsTradeBot()
        {
            Assert.Equal(AlgoPluginType.TradeBot, PublicApi.PluginDescriptor.Types.PluginType.Robot.ToAlgoPluginType());
            Assert.Equal(AlgoPluginType.TradeBot, Metadata.Types.PluginType.TradeBot.ToTerminal());
        }

        [Theory]
        [InlineData(ServerState.Restoring, true)]
        [InlineData(ServerState.WaitingReconnect, true)]
        [InlineData(ServerState.UpgradeFaulted, false)]
        public void ServerBotState_IsRunningOrStoppedForTheBotCommands(ServerState state, bool running)
        {
            var terminal = state.ToAlgoPluginState();
            // Comparing both flags as one tuple requires them to be opposites for each state:
            // Restoring and WaitingReconnect give (true, false), and UpgradeFaulted gives (false,
            // true).
            Assert.Equal((running, !running), (terminal.IsBotRunning(), terminal.IsBotStopped()));
        }
    }
}
