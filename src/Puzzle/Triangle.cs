namespace Puzzle
{
internal enum ShapeKind { Bonus=0, Stick=1, Triangle=3, Rectangle = 4,Pantagon=5,Hexagon=6, Octagon=8,
    Star3 = 100+ 6, Star4 = 100+8, Star5 = 100+10, Star6 = 100+12, Star7 = 100+14, Star8 = 100+16
}
internal struct Piece
{
    ShapeKind kind; int size, count, points;
    internal ShapeKind Kind { get { return kind; }set   { kind = value; } }
    internal int Size { get { return size; } set { size = value; } }
    internal int Count { get { return count; } set { count = value; } }
    internal int Points { get { return points; } set { points = value; } }
    internal void SetShape(ShapeKind kind) { this.kind = kind; }
    internal ShapeKind Type() { return kind; }
    internal void SetSize(int size) { this.size = size; }
    // How many copies of this kind Shuffle deals.
    internal void SetCount(int count) { this.count = count; }
    internal void SetPoints(int points) { this.points = points; }
    internal int ShapeScore() { return points; }
    /// <summary>
    /// A stick's length or a polygon's or star's width, drawn anew on each call, from half the
    /// size up to the whole of it.
    /// </summary>
    internal int RandomWidth() { return System.Random.Shared.Next(size / 2, size + 1); }
}
internal struct Board
{
    int timeLimit; int result;
    Piece[] pieces;
    internal int TimeLimit { get { return timeLimit; } set { timeLimit = value; } }
    internal int Result { get { return result; } set { result = value; } }
    internal Piece[] Pieces { get { return pieces; } set { pieces = value; } }
    // The level's time limit in seconds.
    internal void SetTime(int time) { timeLimit = time; }
    internal int GetTimeLimit() { return timeLimit; }
    internal void SetPieces(Piece[] pieces) { this.pieces = pieces; }
    internal System.Collections.Generic.List<Piece> GeneratePolySchedule() { return Shuffle(); }
    /// <summary>
    /// Expands each piece kind into Count single copies, then deals them in random order; a kind
    /// with Count zero or below adds nothing, and an empty Pieces array gives an empty list.
    /// </summary>
    internal System.Collections.Generic.List<Piece> Shuffle()
    {
        Piece kind;

        Piece copy;
        int index = 0;
        System.Random random;
        System.Collections.Generic.List<Piece> copies, result;
        int position;
        copies = new System.Collections.Generic.List<Piece>();
        position = 0;
        while (position < this.Pieces.Length)
        {
            kind = this.Pieces[position];
            index = 0;
            while (index < kind.Count)
            {
                copy = new Piece();
                copy.Kind = kind.Kind;
                copy.Size = kind.Size;
                // Each dealt copy counts as one item; Kind, Size and Points are carried
                // over from its kind.
                copy.Count = 1;
                copy.Points = kind.Points;
                copies.Add(copy);

                index++;
            }
            position++;
        }
        result = new System.Collections.Generic.List<Piece>();
        // A new Random is seeded from the clock on every call, so two calls close together can
        // return the same order.
        random = new System.Random();
        while (copies.Count > 0)
        {
            // Picking a random remaining index and removing it gives each ordering the same
            // chance; for example, three copies give six equally likely orders.
            index = random.Next(copies.Count);
            result.Add(copies[index]);
            copies.RemoveAt(index);
        }
        return result;
    }
}
}
