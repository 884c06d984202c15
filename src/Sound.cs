/*
 * Plays sound files through SoundPlayer, and plays the sound tied to a database event only when
 * the sound is enabled, the repeat limit has passed and the optional notify hours allow it. Each
 * time it plays, it records the time in LastPlayed. ResetSound moves LastPlayed back so the next
 * Play call for that event passes the repeat check.
 */
using System;
using System.Linq;
using System.Media;

namespace GenericHid
{
    static class Sound
    {
        public static void Play(string path)
        {
            try
            {
                // Errors such as a missing or unreadable file are logged under "PLAYSOUND" rather
                // than raised to the caller.
                using (SoundPlayer player = new SoundPlayer(path))
                    player.Play();
            }
            catch (Exception e)
            { Logging.exceptionLog("PLAYSOUND", e); }
        }

        public static void Play(int eventID)
        {
            // The context stays open through both try blocks so the change to sound.LastPlayed can
            // be submitted on the same context that loaded it, and it is disposed at the end.
            VISReader db = null;
            Events thisevent = null;
            Sounds sound = null;

            try
            {
                db = new VISReader(options.SQLConnectString);
                thisevent = db.Events.Where(e => e.EventID == eventID).First<Events>(); // find which event we're looking at
                if (thisevent != null)
                { try { sound = db.Sounds.Where(sos => thisevent.EventID == sos.EventID).First<Sounds>(); } catch { } }

            }

            catch (Exception e)
            { Logging.exceptionLog("GETEVENTSOUND", e); }



            if (sound != null)
            {
                try
                {
                    if (sound.Enabled)
                    {   // if this event is enabled

                        // A repeating event replays only after more than an hour; a one-shot event
                        // replays only when the day of the month differs from LastPlayed.
                        if ((!thisevent.EventIsOneShot && DateTime.Now - sound.LastPlayed > new TimeSpan(1, 0, 0)) ||
                            (thisevent.EventIsOneShot && DateTime.Now.Day != sound.LastPlayed.Day))
                        {
                            // The hour window includes notifyhrstart and excludes notifyhrstop:
                            // with 8 and 22, sounds play from 8:00 to 21:59.
                            if (options.soundshours == false || ((DateTime.Now.Hour >= options.notifyhrstart) && (DateTime.Now.Hour < options.notifyhrstop)) )
                            {
                                Play(sound.SoundFile); // mark as played and update database.
                                sound.LastPlayed = DateTime.Now;
                                db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                            }
                        }
                    }
                }
                catch (Exception e)
                { Logging.exceptionLog("PLAYEVENTSOUND", e); }
            }

            if (db != null)
                db.Dispose();
        }

        public static void ResetSound(int eventID)
        {
            VISReader db = null;
            Events thisevent = null;

            Sounds sound = null;
            bool oneshot = false;
            try
            {
                // The first context only reads the one-shot flag; a second context loads and
                // updates the sound row.
                db = new VISReader(options.SQLConnectString);
                thisevent = db.Events.Where(e => e.EventID == eventID).First<Events>(); // find which event we're looking at
                oneshot = thisevent.EventIsOneShot;
                db.Dispose();
                db = new VISReader(options.SQLConnectString);
                sound = db.Sounds.Where(sos => sos.EventID == eventID).First<Sounds>();

                if (sound != null)
                {
                    // Setting LastPlayed to one hour ago means any time elapsed before the next
                    // Play call pushes the gap past one hour; for a one-shot event, going back a
                    // day changes the day of the month.
                    if (!oneshot)
                        sound.LastPlayed = DateTime.Now.AddHours(-1);
                    else
                        sound.LastPlayed = sound.LastPlayed.AddDays(-1);
                    db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                }
            }

            catch { }


            if (db != null)
                db.Dispose();
        }
    }
}
