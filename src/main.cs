using System;
using static Module;

internal class GraphicsObject
{
    public float red, green, blue;
    public bool filled;
}

internal class Square : GraphicsObject
{
    public float x1, y1;
}

//not an efficientish system but it works
internal class tetrad
{
    /// <summary>
    /// Always exactly four squares; every loop below assumes indexes 0 to 3.
    /// </summary>
    public Square[] tarray = { new Square(), new Square(), new Square(), new Square() };
    //Top left corner, orientation (0 default)
    public int tx, ty, orientation;
    public int bottomRow;

    public int getPieceX(int index)
    {
        // Positions are stored as floats, and the cast truncates toward zero.
        return (int)getx(tarray[index]);
    }

    public int getPieceY(int index)
    {
        return (int)gety(tarray[index]);
    }

    //counts the filled squares of the piece on row y
    public int countRow(int y)
    {
        int count = 0;
        for (int i = 0; i < 4; i += 1)
        {
            // Only filled squares on the row count, so squares cleared earlier are ignored.
            if (gety(tarray[i]) == y && isFilled(tarray[i])) count++;
        }
        return count;
    }

    //empties row y and moves the filled squares above it down by one
    public void clearRow(int y)
    {
        for (int i = 0; i < 4; i += 1)
        {
            // The row is emptied first; squares above y then move down one, so rows are numbered
            // upward from 0.
            if (gety(tarray[i]) == y) filled(tarray[i], false);
            if (isFilled(tarray[i]) && gety(tarray[i]) > y)
            {
                setxy(tarray[i], getx(tarray[i]), gety(tarray[i]) - 1);
            }
        }
    }

    /// <summary>
    /// The orientation field picks the shape, and the colour is fixed per shape; (tx, ty) is the
    /// top square and the others are placed at lower y.
    /// </summary>
    public void spawnTetrad(int x, int y)
    {
        tx = x;
        ty = y;

        // An orientation outside 0 to 6 matches no case, so the squares keep their old positions
        // and colours.
        switch (orientation)
        {
            case 0: //straight line vertical
                setColor(tarray[0], 1, 0, 0);
                setColor(tarray[1], 1, 0, 0);
                setColor(tarray[2], 1, 0, 0);
                setColor(tarray[3], 1, 0, 0);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx, ty - 2);
                setxy(tarray[3], tx, ty - 3);
                break;
            case 1: //square
                setColor(tarray[0], 0, 1, 0);
                setColor(tarray[1], 0, 1, 0);
                setColor(tarray[2], 0, 1, 0);
                setColor(tarray[3], 0, 1, 0);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx + 1, ty);
                setxy(tarray[3], tx + 1, ty - 1);
                break;
            case 2: //z
                setColor(tarray[0], 0, 0, 1);
                setColor(tarray[1], 0, 0, 1);
                setColor(tarray[2], 0, 0, 1);
                setColor(tarray[3], 0, 0, 1);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx + 1, ty - 1);
                setxy(tarray[3], tx + 1, ty - 2);
                break;
            case 3: //backwards z
                setColor(tarray[0], 1, 1, 0);
                setColor(tarray[1], 1, 1, 0);
                setColor(tarray[2], 1, 1, 0);
                setColor(tarray[3], 1, 1, 0);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx - 1, ty - 1);
                setxy(tarray[3], tx - 1, ty - 2);
                break;
            case 4: //L
                setColor(tarray[0], 0, 1, 1);
                setColor(tarray[1], 0, 1, 1);
                setColor(tarray[2], 0, 1, 1);
                setColor(tarray[3], 0, 1, 1);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx, ty - 2);
                setxy(tarray[3], tx + 1, ty - 2);
                break;
            case 5: //J
                setColor(tarray[0], 1, 0, 1);
                setColor(tarray[1], 1, 0, 1);
                setColor(tarray[2], 1, 0, 1);
                setColor(tarray[3], 1, 0, 1);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx, ty - 2);
                setxy(tarray[3], tx - 1, ty - 2);
                break;
            case 6: //t
                setColor(tarray[0], 1, 1, 1);
                setColor(tarray[1], 1, 1, 1);
                setColor(tarray[2], 1, 1, 1);
                setColor(tarray[3], 1, 1, 1);

                setxy(tarray[0], tx, ty);
                setxy(tarray[1], tx, ty - 1);
                setxy(tarray[2], tx - 1, ty - 1);
                setxy(tarray[3], tx + 1, ty - 1);
                break;
        }
    }

    public bool bottom()
    { //checks bottom
        //basically loops through the 4 pieces and if any hit the bottom
        //stop all pieces.
        for (int i = 0; i < 4; i += 1)
        {
            // Landing is reported when any one square reaches row bottomRow, not only when all
            // four do.
            if (gety(tarray[i]) == bottomRow)
            {
                return true;
            }
        }
        return false;
    }

    public bool dropThing()
    {
        for (int i = 0; i < 4; i += 1)
        {
            // Every square is checked before any moves, so the piece either drops as a whole or
            // stays put at row 0.
            if (gety(tarray[i]) - 1 < 0)
            {
                return false;
            }
        }
        for (int j = 0; j < 4; j++)
        {
            setxy(tarray[j], getx(tarray[j]), gety(tarray[j]) - 1);
        }
        return true;
    }

    public bool moveLeft()
    {
        for (int i = 0; i < 4; i += 1)
        {
            // Same all-or-nothing rule as dropThing, with column 0 as the left wall.
            if (getx(tarray[i]) - 1 < 0) return false;
        }
        for (int j = 0; j < 4; j++)
        {
            setxy(tarray[j], getx(tarray[j]) - 1, gety(tarray[j]));
        }
        return true;
    }

    public bool moveRight()
    { // 9 is rightmost
        for (int i = 0; i < 4; i += 1)
        {
            // Column 9 is the right wall, matching the ten-column board.
            if (getx(tarray[i]) + 1 > 9) return false;
        }
        for (int j = 0; j < 4; j++)
        {
            setxy(tarray[j], getx(tarray[j]) + 1, gety(tarray[j]));
        }
        return true;
    }

    public void rotatingSpecial(float direction)
    {
        // Converts degrees to radians for Math.Cos and Math.Sin; 90 becomes about 1.5708.
        direction = (float)(direction * (Math.PI / 180));
        // The second square is the pivot, and every shape puts it one row below the spawn point,
        // so rotation turns the piece about that square.
        float pivotx = getx(tarray[1]);
        float pivoty = gety(tarray[1]);
        // Orientation 1 is the square shape, which is left unchanged because rotating it would not
        // change its footprint.
        if (orientation != 1)
        {
            for (int i = 0; i < 4; i += 1)
            {
                // Offsets are taken from the pivot so the standard rotation formula applies; with
                // 90 degrees an offset of (1, 0) becomes (0, 1) once rounded.
                float relx = getx(tarray[i]) - pivotx;
                float rely = gety(tarray[i]) - pivoty;
                setxy(tarray[i], relx * (float)Math.Cos(direction) - rely * (float)Math.Sin(direction), rely * (float)Math.Cos(direction) + relx * (float)Math.Sin(direction));
                // Adds the pivot back to return from pivot-relative to board coordinates, rounded
                // to whole cells as Cos and Sin of 90 degrees are not exactly 0 and 1.
                setxy(tarray[i], (float)Math.Round(pivotx + getx(tarray[i])), (float)Math.Round(pivoty + gety(tarray[i])));
            }
            // After rotating, the whole piece is shifted one column at a time, once per square
            // found outside columns 0 to 9, so its shape is kept while it moves back inside the
            // walls.
            for (int k = 0; k < 4; k += 1)
            {
                if (getx(tarray[k]) >= 10)
                {
                    for (int j = 0; j < 4; j += 1)
                    {
                        setxy(tarray[j], getx(tarray[j]) - 1, gety(tarray[j]));
                    }
                }
                if (getx(tarray[k]) < 0)
                {
                    for (int j = 0; j < 4; j += 1)
                    {
                        setxy(tarray[j], getx(tarray[j]) + 1, gety(tarray[j]));
                    }
                }
            }
        }
    }

    public int getLargest()
    {
        // Starts at 0, so a piece lying wholly below row 0 still reports 0.
        int y = 0; //returns largest y value
        for (int i = 0; i < 4; i += 1)
        {
            if (gety(tarray[i]) > y) y = (int)gety(tarray[i]);
        }
        return y;
    }
}
