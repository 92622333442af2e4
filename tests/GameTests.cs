/*
 * Exercises the falling-block game's static state through its public calls. The constructor resets
 * the landed pieces and the game-over flag. The helpers then set up a board directly, either
 * placing a piece of a chosen orientation or filling single landed squares. Each test drives tick
 * and key and checks the resulting rows, columns and landed counts.
 */
using System;
using System.Linq;
using Xunit;
using static Module;

// The game's state is static, so every test that touches it stays in this class.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test and clears
    /// whatever an earlier test left in the shared state.
    /// </summary>
    public GameTests()
    {
        landed.Clear();
        gameOver = false;
    }

    /// <summary>
    /// Replaces the current piece with a fresh one of a fixed orientation, built by spawnTetrad
    /// from (x, y), so tests skip the random spawn.
    /// </summary>
    static tetrad place(int orientation, int x, int y)
    {
        piece = new tetrad();
        piece.orientation = orientation;
        piece.spawnTetrad(x, y);
        foreach (Square s in piece.tarray) filled(s, true);
        return piece;
    }

    //a landed square at each (column, row)
    static void fill(int row, params int[] columns)
    {
        // Each column gets its own tetrad, and only its first square is positioned and filled.
        foreach (int x in columns)
        {
            tetrad t = new tetrad();
            setxy(t.tarray[0], x, row);
            filled(t.tarray[0], true);
            landed.Add(t);
        }
    }

    /// <summary>
    /// The coordinates are sorted so that assertions don't depend on the order of the squares.
    /// </summary>
    static int[] columns(tetrad t) => Enumerable.Range(0, 4).Select(t.getPieceX).OrderBy(x => x).ToArray();
    static int[] rows(tetrad t) => Enumerable.Range(0, 4).Select(t.getPieceY).OrderBy(y => y).ToArray();
    static int count(int row) => landed.Sum(t => t.countRow(row));

    [Fact]
    public void SpawnGivesFourFilledSquaresAtTheTop()
    {
        spawn();
        Assert.All(piece.tarray, s => Assert.True(isFilled(s)));
        Assert.Equal(19, piece.getLargest());
        Assert.InRange(piece.orientation, 0, 6);
        Assert.Contains(4, columns(piece));
    }

    [Fact]
    public void TickDropsThePieceOneRow()
    {
        // Orientation 0 at (4, 19) fills column 4 in rows 16 to 19, so one tick should give rows
        // 15 to 18.
        place(0, 4, 19);
        tick();
        Assert.Equal(new[] { 15, 16, 17, 18 }, rows(piece));
        Assert.Empty(landed);
    }

    [Fact]
    public void PieceOnRowZeroLandsAndANewOneSpawns()
    {
        // At y 3 the piece already reaches row 0, so a single tick lands it.
        tetrad old = place(0, 4, 3);
        tick();
        Assert.Equal(new[] { old }, landed);
        Assert.NotSame(old, piece);
        Assert.Equal(19, piece.getLargest());
        Assert.False(gameOver);
    }

    [Fact]
    public void PieceLandsOnALandedSquare()
    {
        fill(5, 4);
        // The first tick leaves the piece falling and the second lands it on the square at (4, 5).
        tetrad old = place(1, 4, 8);
        tick();
        Assert.Empty(landed.Skip(1));
        tick();
        Assert.Same(old, landed[1]);
        Assert.Equal(new[] { 6, 6, 7, 7 }, rows(old));
    }

    [Fact]
    public void MovesStopAtTheWallsAndAtLandedSquares()
    {
        place(0, 0, 19);
        key(GLUT_KEY_LEFT);
        Assert.Equal(new[] { 0, 0, 0, 0 }, columns(piece));
        key(GLUT_KEY_RIGHT);
        Assert.Equal(new[] { 1, 1, 1, 1 }, columns(piece));

        // The landed square at (2, 16) sits beside the piece's lowest square, so the move right
        // must be refused.
        fill(16, 2);
        key(GLUT_KEY_RIGHT);
        Assert.Equal(new[] { 1, 1, 1, 1 }, columns(piece));
        Assert.Equal(new[] { 16, 17, 18, 19 }, rows(piece));
    }

    [Fact]
    public void TurnsAreKickedFromTheWallAndTakenBackWhenBlocked()
    {
        place(0, 4, 19);
        key(GLUT_KEY_UP);
        Assert.Equal(new[] { 3, 4, 5, 6 }, columns(piece));
        Assert.Equal(new[] { 18, 18, 18, 18 }, rows(piece));

        // At column 9 the plain turn would run past the right wall, so the piece is shifted back
        // to columns 6 to 9.
        place(0, 9, 19);
        key(GLUT_KEY_UP);
        Assert.Equal(new[] { 6, 7, 8, 9 }, columns(piece));

        // The turn would cover (5, 18), so it is undone and the piece stays vertical.
        fill(18, 5);
        place(0, 4, 19);
        key(GLUT_KEY_UP);
        Assert.Equal(new[] { 4, 4, 4, 4 }, columns(piece));

        place(6, 4, 1); // the t would turn a square below row 0
        key(GLUT_KEY_UP);
        Assert.Equal(new[] { 0, 0, 0, 1 }, rows(piece));
        Assert.Equal(new[] { 3, 4, 4, 5 }, columns(piece));
    }

    [Fact]
    public void PieceTurnedNearTheCornerLandsOnWholeCells()
    {
        tetrad old = place(0, 0, 2);
        key(GLUT_KEY_UP);
        tick();
        tick();
        Assert.Same(old, landed.Single());
        // The checks against Math.Round require whole-number cells after a turn and a landing.
        Assert.All(old.tarray, s => Assert.True(getx(s) == Math.Round(getx(s)) && gety(s) == 0));

        place(0, 1, 3);
        key(GLUT_KEY_UP);
        key(GLUT_KEY_UP);
        Assert.All(piece.tarray, s => Assert.True(getx(s) == 1 && gety(s) == Math.Round(gety(s))));
    }

    [Fact]
    public void AFullRowClearsAndTheRowsAboveMoveDown()
    {
        // Row 0 holds nine squares and the piece fills its tenth. After clearing, the five squares
        // from row 1 plus one piece square leave six in row 0.
        fill(0, 0, 1, 2, 3, 4, 5, 6, 7, 8);
        fill(1, 0, 1, 2, 3, 4);
        tetrad old = place(0, 9, 3);
        tick();
        Assert.Equal(6, count(0));
        Assert.Equal(1, count(1));
        Assert.Equal(1, count(2));
        Assert.Equal(0, count(3));
        Assert.Equal(new[] { 0, 1, 2 }, old.tarray.Where(isFilled).Select(gety).OrderBy(y => y).Select(y => (int)y));
    }

    [Fact]
    public void TwoFullRowsClearAtOnce()
    {
        fill(0, 0, 1, 2, 3, 4, 5, 6, 7, 8);
        fill(1, 0, 1, 2, 3, 4, 5, 6, 7, 8);
        place(0, 9, 3);
        tick();
        Assert.Equal(1, count(0));
        Assert.Equal(1, count(1));
        // Only the piece's two upper squares survive the two cleared rows.
        Assert.Equal(2, landed.Sum(t => t.tarray.Count(isFilled)));
    }

    [Fact]
    public void PieceLandingAtTheTopEndsTheGame()
    {
        // The square at (4, 15) is directly under the piece, so it lands at the top. The later
        // tick and key must then change nothing.
        fill(15, 4);
        tetrad old = place(0, 4, 19);
        tick();
        Assert.True(gameOver);
        Assert.Same(old, piece);
        tick();
        key(GLUT_KEY_LEFT);
        Assert.Equal(2, landed.Count);
        Assert.Equal(new[] { 4, 4, 4, 4 }, columns(piece));
        Assert.Equal(19, piece.getLargest());
    }
}
