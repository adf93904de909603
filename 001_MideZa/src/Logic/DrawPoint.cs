namespace MideZa.Logic
{
    /// <summary>
    /// Hop counts for DrawObj.GetNextObj/GetBeforeObj: L is the neighbour one link to the left,
    /// RR the object two links to the right, past the connector between them.
    /// </summary>
    public static class DrawPoint
    {
        public const int L = 1;
        public const int RR = 2;
    }
}
