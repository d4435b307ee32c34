/*
 * Tracks whether the cloud cover is up. Covering calls its callback at once and needs it non-null,
 * while poking clears the cover and accepts a null callback.
 */
using System;

namespace UI
{
    public class Cloud
    {
        public bool covered;

        public void CoverCloud(Action onCovered)
        {
            covered = true;
            onCovered();
        }

        public void PokeCloud(Action onPoked)
        {
            covered = false;
            if (onPoked != null)
            {
                onPoked();
            }
        }
    }
}
