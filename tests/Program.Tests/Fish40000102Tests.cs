// Fish game 40000102 through the program's own start, as Fish40000100Tests: seat, fish, cannon level, speed and
// auto-fire at a locked 黄金闪电 (kind 29, one of the first fish) whose catch pays its multiple (and the fish of its
// part kind) and starts rings of fish, a plain fish that pays its multiple, another account sees the shots,
// settlement, leaving.
using Xunit;

public class Fish40000102Tests
{
    [Fact]
    public void Game40000102SeatLockSpecialRingsCatchSettleLeave()
    {
        FishRingsPlay.Run("40000102", 29, 30, 0);
    }
}
