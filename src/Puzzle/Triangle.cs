namespace Puzzle
{
internal enum ShapeKind { Bonus=0, Stick=1, Triangle=3, Rectangle = 4,Pantagon=5,Hexagon=6, Octagon=8,
    Star3 = 100+ 6, Star4 = 100+8, Star5 = 100+10, Star6 = 100+12, Star7 = 100+14, Star8 = 100+16
}
internal struct Piece
{
    ShapeKind orientation; int max, result, start;
    internal ShapeKind Orientation { get { return orientation; }set   { orientation = value; } }
    internal int Max { get { return max; } set { max = value; } }
    internal int Result { get { return result; } set { result = value; } }
    internal int Start { get { return start; } set { start = value; } }
    internal void SetShape(ShapeKind kind) { orientation = kind; }
    internal ShapeKind Type() { return orientation; }
    internal void SetSize(int size) { max = size; }
    // How many copies of this kind Shuffle deals.
    internal void SetSpeed(int speed) { result = speed; }
    internal void SetPoints(int points) { start = points; }
    internal int ShapeScore() { return start; }
    /// <summary>
    /// A stick's length or a polygon's or star's width, drawn anew on each call, from half the
    /// size up to the whole of it.
    /// </summary>
    internal int RandomWidth() { return System.Random.Shared.Next(max / 2, max + 1); }
}
internal struct Board
{
    int step; int result;
    Piece[] pieces;
    internal int Step { get { return step; } set { step = value; } }
    internal int Result { get { return result; } set { result = value; } }
    internal Piece[] Pieces { get { return pieces; } set { pieces = value; } }
    // The level's time limit in seconds is held in step.
    internal void SetTime(int time) { step = time; }
    internal int GetTimeLimit() { return step; }
    internal void SetPieces(Piece[] pieces) { this.pieces = pieces; }
    internal System.Collections.Generic.List<Piece> GeneratePolySchedule() { return Shuffle(); }
    /// <summary>
    /// Expands each piece kind into Result single copies, then deals them in random order; a kind
    /// with Result zero or below adds nothing, and an empty Pieces array gives an empty list.
    /// </summary>
    internal System.Collections.Generic.List<Piece> Shuffle()
    {
        Piece current = new Piece();

        Piece currentOrientation;
        int index = 0;
        System.Random random;
        System.Collections.Generic.List<Piece> temp, result;
        Piece[] tempItem;
        int position;
        do
        {
            temp = new System.Collections.Generic.List<Piece>();
            tempItem = this.Pieces;
            position = 0;
            while (position < tempItem.Length)
            {
                current = tempItem[position];
                index = 0;
                while (index < current.Result)
                {
                    currentOrientation = new Piece();
                    currentOrientation.Orientation = current.Orientation;
                    currentOrientation.Max = current.Max;
                    // Each dealt copy counts as one item; Orientation, Max and Start are carried
                    // over from its kind.
                    currentOrientation.Result = 1;
                    currentOrientation.Start = current.Start;
                    temp.Add(currentOrientation);

                    index++;
                }
                position++;
            }
            result = new System.Collections.Generic.List<Piece>();
            // A new Random is seeded from the clock on every call, so two calls close together can
            // return the same order.
            random = new System.Random();
            while (temp.Count > 0)
            {
                // Picking a random remaining index and removing it gives each ordering the same
                // chance; for example, three copies give six equally likely orders.
                index = random.Next(temp.Count);
                result.Add(temp[index]);
                temp.RemoveAt(index);
            }

        } while (false);
        return result;
    }
}
}
