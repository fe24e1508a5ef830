namespace DorraBex
{
    /// <summary>
    /// One row taken off the song queue: the cells artist, song, filename and singer.
    /// </summary>
    internal sealed class QueueSongItem
    {
        public string Artist { get; set; }
        public string Song { get; set; }
        public string Filename { get; set; }
        public string Singer { get; set; }
    }
}
