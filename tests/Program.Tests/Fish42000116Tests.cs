// Fish game 42000116 (4 seats; the loader HW2Loading_42000116 starts it) through the program's own start: as
// 40000118 (FishCompetitionSteps: seat, catch, cannon statuses and the railgun, settlement, competition, leave), with
// the chain bomb (fish 27) instead of the lucky seat.
using System.Text.RegularExpressions;
using Xunit;

public class Fish42000116Tests
{
    [Fact]
    public void Game42000116SeatFireCatchCannonChainBombCompetitionSettleLeave()
    {
        FishCompetitionSteps.Play("42000116", "Fish_27_4", (s, log, d, cannon) =>
        {
            //the chain bomb (multiple 10) kills rings of fish with it: one CMD_S_HitLhzdxFish with the whole score,
            //shown in its popup with the cannon value
            Match bomb = Regex.Match(log, "fish 42000116 desk 0: seat 0 hits fish 4 kind 27 score (\\d+)\n");
            Assert.True(bomb.Success, log);
            int score = int.Parse(bomb.Groups[1].Value);
            Assert.True(score > 10 * cannon && score % cannon == 0, "score " + score);
            Assert.Contains(d, dump => dump.Contains("ZDXDeadEffectTipPrefab(Clone)\n        baseRateTxt | text=\"" + cannon + "\"\n        scoreTxt | text=\"" + score + "\""));
        });
    }
}
