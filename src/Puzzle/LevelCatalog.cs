/*
 * Holds the game's fixed list of levels as a static array of Board values, built once when the
 * class is first used. Each array entry is a call to Level, which takes a time value and a params
 * list of pieces. Those pieces come from Shape for ordinary pieces and from Bonus for the bonus
 * piece, so each entry is assembled from nested calls inside the field initializer. Every row
 * lists its ordinary pieces first and ends with exactly one Bonus call, and Level keeps that order
 * in the array it hands to SetPieces. The three helpers are private, so outside code can only read
 * the finished boards through Levels by index.
 */
namespace Puzzle
{
    /// <summary>
    /// Every member is static, so an instance of this class would carry nothing. Levels[i] is the
    /// only way in. Valid indexes run from 0 to 19, and a negative index or one of 20 or more
    /// throws IndexOutOfRangeException, as for any array. The helpers below run only while the
    /// Levels initializer executes, once per entry, and are not called again after that.
    /// </summary>
    internal sealed class LevelCatalog
    {
        /// <summary>
        /// Twenty levels, indexed 0 to 19 in play order. Each level repeats all the pieces of the
        /// one before it and usually adds one or two more. The time limit rises in steps: 30 for
        /// the first seven levels, 40 for the eighth, 45 for the ninth through eleventh, 60 for the
        /// twelfth through nineteenth, and 90 for the last. The first three levels give their
        /// ordinary pieces a count of 5, the middle levels use 2, and the last level uses 3 for every
        /// ordinary piece. Point values mostly grow with the shape kind, from 200 for the smallest
        /// stick to 1450 for the larger Star7. Adding a level means appending an entry here,
        /// because the array is built once and fixed at that length. Because the field is readonly,
        /// the array reference cannot be swapped for another, but its elements can still be
        /// replaced.
        /// </summary>
        internal static readonly Board[] Levels = new Board[]
        {
            Level(30,
                Shape(ShapeKind.Stick, 300, 5, 300),
                Bonus(0, 400)),
            Level(30,
                Shape(ShapeKind.Stick, 300, 5, 300),
                Shape(ShapeKind.Stick, 250, 5, 250),
                Bonus(1, 400)),
            Level(30,
                Shape(ShapeKind.Stick, 300, 5, 300),
                Shape(ShapeKind.Stick, 250, 5, 250),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Bonus(2, 400)),
            Level(30,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Triangle, 250, 2, 350),
                Bonus(3, 400)),
            Level(30,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Triangle, 250, 2, 350),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Bonus(4, 400)),
            Level(30,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Rectangle, 250, 2, 450),
                Bonus(5, 400)),
            Level(30,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Bonus(6, 400)),
            Level(40,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Bonus(7, 400)),
            Level(45,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Bonus(8, 400)),
            Level(45,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Bonus(9, 400)),
            Level(45,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 550),
                Shape(ShapeKind.Star3, 250, 2, 550),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Shape(ShapeKind.Star4, 350, 2, 950),
                Shape(ShapeKind.Star4, 250, 2, 850),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Shape(ShapeKind.Star4, 350, 2, 950),
                Shape(ShapeKind.Star4, 250, 2, 850),
                Shape(ShapeKind.Star5, 350, 2, 1050),
                Shape(ShapeKind.Star5, 250, 2, 950),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Shape(ShapeKind.Star4, 350, 2, 950),
                Shape(ShapeKind.Star4, 250, 2, 850),
                Shape(ShapeKind.Star5, 350, 2, 1050),
                Shape(ShapeKind.Star5, 250, 2, 950),
                Shape(ShapeKind.Star5, 350, 2, 1150),
                Shape(ShapeKind.Star5, 250, 2, 1050),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Shape(ShapeKind.Star4, 350, 2, 950),
                Shape(ShapeKind.Star4, 250, 2, 850),
                Shape(ShapeKind.Star5, 350, 2, 1050),
                Shape(ShapeKind.Star5, 250, 2, 950),
                Shape(ShapeKind.Star5, 350, 2, 1150),
                Shape(ShapeKind.Star5, 250, 2, 1050),
                Shape(ShapeKind.Star5, 350, 2, 1250),
                Shape(ShapeKind.Star5, 250, 2, 1150),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Shape(ShapeKind.Star4, 350, 2, 950),
                Shape(ShapeKind.Star4, 250, 2, 850),
                Shape(ShapeKind.Star5, 350, 2, 1050),
                Shape(ShapeKind.Star5, 250, 2, 950),
                Shape(ShapeKind.Star5, 350, 2, 1150),
                Shape(ShapeKind.Star5, 250, 2, 1050),
                Shape(ShapeKind.Star5, 350, 2, 1250),
                Shape(ShapeKind.Star5, 250, 2, 1150),
                Shape(ShapeKind.Star6, 350, 2, 1350),
                Shape(ShapeKind.Star6, 250, 2, 1250),
                Bonus(9, 400)),
            Level(60,
                Shape(ShapeKind.Stick, 300, 2, 300),
                Shape(ShapeKind.Stick, 250, 2, 250),
                Shape(ShapeKind.Stick, 200, 2, 200),
                Shape(ShapeKind.Triangle, 200, 2, 350),
                Shape(ShapeKind.Triangle, 150, 2, 250),
                Shape(ShapeKind.Rectangle, 200, 2, 450),
                Shape(ShapeKind.Rectangle, 150, 2, 350),
                Shape(ShapeKind.Pantagon, 250, 2, 450),
                Shape(ShapeKind.Pantagon, 150, 2, 350),
                Shape(ShapeKind.Hexagon, 350, 2, 500),
                Shape(ShapeKind.Hexagon, 250, 2, 400),
                Shape(ShapeKind.Octagon, 350, 2, 650),
                Shape(ShapeKind.Octagon, 250, 2, 550),
                Shape(ShapeKind.Star3, 350, 2, 750),
                Shape(ShapeKind.Star3, 250, 2, 650),
                Shape(ShapeKind.Star4, 350, 2, 850),
                Shape(ShapeKind.Star4, 250, 2, 750),
                Shape(ShapeKind.Star4, 350, 2, 950),
                Shape(ShapeKind.Star4, 250, 2, 850),
                Shape(ShapeKind.Star5, 350, 2, 1050),
                Shape(ShapeKind.Star5, 250, 2, 950),
                Shape(ShapeKind.Star5, 350, 2, 1150),
                Shape(ShapeKind.Star5, 250, 2, 1050),
                Shape(ShapeKind.Star5, 350, 2, 1250),
                Shape(ShapeKind.Star5, 250, 2, 1150),
                Shape(ShapeKind.Star6, 350, 2, 1350),
                Shape(ShapeKind.Star6, 250, 2, 1250),
                Shape(ShapeKind.Star7, 350, 2, 1450),
                Shape(ShapeKind.Star7, 250, 2, 1350),
                Bonus(9, 400)),
            Level(90,
                Shape(ShapeKind.Stick, 300, 3, 300),
                Shape(ShapeKind.Stick, 250, 3, 250),
                Shape(ShapeKind.Stick, 200, 3, 200),
                Shape(ShapeKind.Triangle, 200, 3, 350),
                Shape(ShapeKind.Triangle, 150, 3, 250),
                Shape(ShapeKind.Rectangle, 200, 3, 450),
                Shape(ShapeKind.Rectangle, 150, 3, 350),
                Shape(ShapeKind.Pantagon, 250, 3, 450),
                Shape(ShapeKind.Pantagon, 150, 3, 350),
                Shape(ShapeKind.Hexagon, 350, 3, 500),
                Shape(ShapeKind.Hexagon, 250, 3, 400),
                Shape(ShapeKind.Octagon, 350, 3, 650),
                Shape(ShapeKind.Octagon, 250, 3, 550),
                Shape(ShapeKind.Star3, 350, 3, 750),
                Shape(ShapeKind.Star3, 250, 3, 650),
                Shape(ShapeKind.Star4, 350, 3, 850),
                Shape(ShapeKind.Star4, 250, 3, 750),
                Shape(ShapeKind.Star4, 350, 3, 950),
                Shape(ShapeKind.Star4, 250, 3, 850),
                Shape(ShapeKind.Star5, 350, 3, 1050),
                Shape(ShapeKind.Star5, 250, 3, 950),
                Shape(ShapeKind.Star5, 350, 3, 1150),
                Shape(ShapeKind.Star5, 250, 3, 1050),
                Shape(ShapeKind.Star5, 350, 3, 1250),
                Shape(ShapeKind.Star5, 250, 3, 1150),
                Shape(ShapeKind.Star6, 350, 3, 1350),
                Shape(ShapeKind.Star6, 250, 3, 1250),
                Shape(ShapeKind.Star7, 350, 3, 1450),
                Shape(ShapeKind.Star7, 250, 3, 1350),
                Bonus(9, 400))
        };

        /// <summary>
        /// Turns one row of the table into a Board. Because pieces is a params array, the caller's
        /// argument list becomes the array in the order written. For the first level it holds two
        /// elements, the Stick piece at index 0 and the Bonus at index 1. The array then grows with
        /// each level, to 16 elements on the twelfth level and 30 on each of the last two. A call
        /// with no pieces would pass an empty array rather than null, though no row in the table
        /// does that.
        /// </summary>
        private static Board Level(int time, params Piece[] pieces)
        {
            // Starts from the type's default value instead of calling a constructor, so any part
            // of the board not set by the two calls below keeps that default.
            Board board = default(Board);
            // The time argument is passed on unchanged. Across the table it takes only the values
            // 30, 40, 45, 60 and 90, and nothing here checks its range or sign.
            board.SetTime(time);
            // The array passed here is the one the params call created for this single entry, so
            // no two boards are handed the same array by this method. The Bonus piece is the last
            // element because every row writes Bonus last. On the first level that puts it at
            // index 1, and on the last level at index 29.
            board.SetPieces(pieces);
            // The board becomes one element of Levels. This helper keeps no reference of its own,
            // so after initialization the array is the only place the catalog holds it.
            return board;
        }

        /// <summary>
        /// Makes one ordinary piece with a shape, size, count and point value. The table never
        /// checks that values are positive or unique: the same shape and size can appear twice in
        /// one level with different points. For example, the seventeenth level has Star4 at 350
        /// worth both 850 and 950.
        /// </summary>
        private static Piece Shape(ShapeKind kind, int size, int count, int points)
        {
            // Built the same way as a board: it starts from default(Piece) and fills four values,
            // calling the setters in the same order as the parameters. Nothing is derived from one
            // value to another, so shape, size, count and points are independent of each other.
            Piece piece = default(Piece);
            // Across the table the kind runs Stick, Triangle, Rectangle, Pantagon, Hexagon,
            // Octagon, then Star3 through Star7. ShapeKind.Bonus is never passed here, because
            // bonus pieces are made only by the Bonus helper.
            piece.SetShape(kind);
            // Sizes in the table are 150, 200, 250, 300 and 350. The three sticks use 300, 250 and
            // 200, and each later shape appears in pairs of two sizes. In most pairs the larger
            // size carries more points, for example Hexagon at 350 worth 500 against Hexagon at
            // 250 worth 400.
            piece.SetSize(size);
            // Count used in the table is 2, 3 or 5 for ordinary pieces.
            piece.SetCount(count);
            // Points are stored as given, with no link to size or count. Shape(ShapeKind.Triangle,
            // 150, 2, 250) yields a piece of size 150, count 2 and 250 points, while a Stick of
            // size 300 is worth 300. On the last level every piece has count 3, so its 29 ordinary
            // pieces add up to 87 units of count.
            piece.SetPoints(points);
            // The piece is returned into the argument list of the enclosing Level call, so its
            // position among those arguments becomes its index in that board's pieces array.
            return piece;
        }

        /// <summary>
        /// The bonus piece takes only a count and a point value; it never gets a size. Across the
        /// table the count argument climbs with the level, 0 for the first level up to 9 for the
        /// tenth, then stays at 9 for every later level. Every bonus is worth 400 points.
        /// </summary>
        private static Piece Bonus(int count, int points)
        {
            // Built like an ordinary piece from default(Piece), but with three setters instead of
            // four. The missing one is SetSize.
            Piece piece = default(Piece);
            // The shape is fixed here, which is why this helper takes no kind argument and why the
            // table never passes ShapeKind.Bonus to Shape.
            piece.SetShape(ShapeKind.Bonus);
            // Count is stored as given, including the zero on the first level, where the row ends
            // with Bonus(0, 400). Nothing here rejects a zero or negative value, and the table
            // moves the argument up by one per level from 0 to 9, then repeats 9 for the remaining
            // levels.
            piece.SetCount(count);
            // Every call in the table passes 400. The bonus is therefore worth the same on each
            // level, while the ordinary pieces reach values of up to 1450 on the later levels.
            piece.SetPoints(points);
            // SetSize is never called, so the returned piece keeps whatever size default(Piece)
            // holds. Any code that reads a bonus piece's size gets that default rather than a
            // value from the table.
            return piece;
        }
    }
}
