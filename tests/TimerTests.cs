/*
 * Exercises Timer against game time that Wait advances, comparing elapsedTime and the results of
 * loop, once, cooldown and extend with the seconds waited. Every test builds its own timers.
 */
using Xunit;

public class TimerTests : GameTest
{
    /// <summary>
    /// Assert.Equal rounds both floats to this many decimals, so a reading of 0.996 or 1.004 still
    /// matches 1.
    /// </summary>
    const int Precision = 2;

    [Fact]
    public void StartPauseResumeStopAndRestartFollowTheClock()
    {
        Timer first = new Timer();
        first.start();
        Wait(1);
        Assert.Equal(1f, first.elapsedTime, Precision);
        Timer timer = new Timer();
        Assert.False(timer.isRunning());
        timer.start();
        Wait(1);
        Assert.Equal(1f, timer.elapsedTime, Precision);
        timer.pause();
        Wait(2);
        Assert.Equal(1f, timer.elapsedTime, Precision);
        // Calling start after pause resumes from 1 s: the two paused seconds are skipped and 0.5
        // more gives 1.5.
        timer.start();
        Wait(0.5f);
        Assert.Equal(1.5f, timer.elapsedTime, Precision);
        timer.restart();
        Wait(0.5f);
        Assert.Equal(0.5f, timer.elapsedTime, Precision);
        timer.stop();
        Assert.Equal(0f, timer.elapsedTime);
        Assert.False(timer.isRunning());
        Assert.Equal(0f, timer.start(false));
        Assert.False(timer.isRunning());
    }

    [Fact]
    public void LoopFiresEachPeriodAndOnceFiresOnlyOnce()
    {
        Wait(1);
        Timer loop = new Timer(), once = new Timer();
        int loops = 0, onces = 0;
        // The calls run at 0, 1/30, up to 89/30 s, the last near 2.97 s, so a one-second loop can
        // fire only near 1 s and 2 s.
        for (int frame = 0; frame < 90; frame++)
        {
            if (loop.loop(1f)) loops++;
            if (once.once(1f)) onces++;
            Wait(1f / 30f);
        }
        Assert.Equal(2, loops);
        Assert.Equal(1, onces);
        once.stop();
        Assert.False(once.once(1f));
    }

    [Fact]
    public void CooldownAndExtendTrackTheirActivation()
    {
        Wait(1);
        Timer cooldown = new Timer();
        Assert.False(cooldown.cooldown(true, 2f));
        Wait(1);
        Assert.False(cooldown.cooldown(true, 2f));
        Wait(1.5f);
        Assert.True(cooldown.cooldown(false, 2f));
        Assert.False(cooldown.isRunning());

        Timer extend = new Timer();
        Assert.True(extend.extend(true, 3f));
        Wait(2);
        Assert.True(extend.extend(false, 3f));
        Wait(1.5f);
        Assert.False(extend.extend(false, 3f));
        Assert.True(extend.isRunning());
    }
}
