/*
 * Measures game time as a pausable stopwatch over Unity's Time.time, the scaled seconds since the
 * game started. timeSnapshot marks when the current run began, and timeBuffer banks the seconds of
 * earlier runs; elapsedTime adds the two. The bool overloads act only when the flag is true, but
 * they always return elapsedTime. loop, once, cooldown and extend are built from start, pause,
 * stop and restart, and read the clock afresh on each call.
 */
using UnityEngine;

public class Timer
{
    /// <summary>
    /// Holds the Time.time at which the current run began; a value of -1 means not running, which
    /// is what isRunning tests, so a run can begin at time 0.
    /// </summary>
    float timeSnapshot = -1.0f;
    /// <summary>
    /// Seconds banked by earlier runs; pause adds to it, and only stop clears it.
    /// </summary>
    float timeBuffer;

    public Timer() { }

    /// <summary>
    /// start - Démarre le timer
    /// </summary>
    public float start()
    {
        if (!isRunning())
        {
            timeSnapshot = Time.time;
        }
        return elapsedTime;
    }

    /// <summary>
    /// start - Démarre le timer
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
    public float start(bool activate)
    {
        if (activate && !isRunning())
        {
            timeSnapshot = Time.time;
        }
        return elapsedTime;
    }

    /// <summary>
    /// pause - met en pause le timer
    /// </summary>
    public float pause()
    {
        // elapsedTime must be read before the snapshot is cleared, or the running part would be
        // lost; e.g. with buffer 2, started at 10 and paused at 13, the buffer becomes 5.
        timeBuffer = elapsedTime;
        timeSnapshot = -1.0f;
        return elapsedTime;
    }

    /// <summary>
    /// pause - met en pause le timer
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
    public float pause(bool activate)
    {
        if (activate)
        {
            timeBuffer = elapsedTime;
            timeSnapshot = -1.0f;
        }
        return elapsedTime;
    }

    /// <summary>
    /// stop - stoppe le timer
    /// </summary>
    public float stop()
    {
        timeBuffer = 0.0f;
        timeSnapshot = -1.0f;
        return elapsedTime;
    }

    /// <summary>
    /// stop - stoppe le timer
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
    public float stop(bool activate)
    {
        if (activate)
        {
            timeBuffer = 0.0f;
            timeSnapshot = -1.0f;
        }
        return elapsedTime;
    }

    /// <summary>
    /// restart - redemarre le timer a 0
    /// </summary>
    public float restart()
    {
        // stop must come first, because start alone on a running timer keeps the old snapshot.
        stop();
        start();
        return elapsedTime;
    }

    /// <summary>
    /// restart - redemarre le timer a 0
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
    public float restart(bool activate)
    {
        if (activate)
        {
            stop();
            start();
        }
        return elapsedTime;
    }

    /// <summary>
    /// isRunning - renvoie true si le timer est actif
    /// </summary>
    public bool isRunning()
    {
        return timeSnapshot != -1.0f;
    }

    /// <summary>
    /// elapsedTime - renvoie le temps en sec du timer
    /// </summary>
    public float elapsedTime
    {
        get
        {
            // E.g. with buffer 5, resumed at 20 and read at 21.5, this gives 6.5.
            return timeBuffer + (isRunning() ? Time.time - timeSnapshot : 0.0f);
        }
    }

    /// <summary>
    /// loop - renvoi true quand le timer atteint le temps imparti et reset le timer a 0
    /// </summary>
    /// <param name="time">Time.</param>
    public bool loop(float time)
    {
        if(!isRunning())
        {
            start();
        }

        // Restarting drops any overshoot: with time 1 and a poll at 1.02, the next period counts
        // from that poll.
        if(elapsedTime >= time)
        {
            restart();
            return true;
        }
        return false;
    }

    /// <summary>
    /// once - renvoi true une seule fois quand le timer atteint le temps imparti et stop le timer
    /// </summary>
    /// <param name="time">Time.</param>
    public bool once(float time)
    {
        // Starts only from a zero reading; after it fires, the paused value stays at or above time
        // while the timer is not running, so later calls return false until stop or restart.
        if(elapsedTime == 0.0f)
        {
            start();
        }
        if(isRunning() && elapsedTime >= time)
        {
            pause();
            return true;
        }
        return false;
    }

    /// <summary>
    /// cooldown - renvoie true si le timer atteint le temps imparti et demarrer le cooldown tant qu'il n'est pas desactiver
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
    /// <param name="time">Time.</param>
    public bool cooldown(bool activate, float time)
    {
        if(activate && !isRunning())
        {
            start();
            return false;
        }
        else if(isRunning() && elapsedTime >= time && !activate)
        {
            stop();
            return true;
        }

        // When the call neither starts nor stops the timer, true means zeroed or expired: with
        // time 2, a run at 1 s gives false and at 3 s gives true.
        return elapsedTime <= 0.0f || elapsedTime >= time;
    }

    /// <summary>
    /// extend - retourne true tant que le timer est en marche et remet a 0 le timer
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
    /// <param name="time">Time.</param>
    public bool extend(bool activate, float time)
    {
        if(activate)
        {
            restart();
        }
        // True while activate is set, then until time passes since the last activation: with time
        // 3 and the last activation at 10, it is true at 12 and false at 13.5, and the timer keeps
        // running.
        return activate || (isRunning() && elapsedTime < time);
    }
}
