// Fish game 40000110 through the program's own start: enter and take a seat, fish arrive and swim, a higher
// cannon level, lock a fish and auto-fire at it (each shot takes the cannon value), the server's catch pays the
// fish's multiple, then the 金鲨 (kind 23, the second fish of the table) locked and caught: the client names the
// small fish near it (0x1000000D) and the server's kind-99 result (皮元炸死) pays the shark with them; settlement
// (labels and the account file agree), and leaving.
using System.Text.RegularExpressions;
using Xunit;

public class Fish40000110Tests
{
    [Fact]
    public void SeatFireCatchLockSharkSettleLeave()
    {
        FishSpecialSteps.Play("40000110", "Fish_23_2", (shark, cannon, log, d) =>
        {
            //the shark (multiple 20): first its catch with no score, then the kind-99 result that pays it (20 x the
            //cannon value) and the small fish the client named (the first fish swim slowly through the middle
            //together, so some are near it)
            Assert.Equal(2, shark.Length);
            Assert.Equal("kind 23 score 0", shark[0].Value.Substring(shark[0].Value.IndexOf("kind")));
            Assert.Equal("99", shark[1].Groups[2].Value);
            Assert.True(int.Parse(shark[1].Groups[3].Value) > 20 * cannon, shark[1].Value);
            Assert.Contains("UILbl_FishJieSuan_22 | text=\"x1\"", d[^2]);
        });
    }
}
