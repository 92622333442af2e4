using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// Skips the runtime security stack walk on each native OpenGL and GLUT call.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal class Module
{
    /// <summary>
    /// Value of the GL_QUADS primitive mode passed to glBegin.
    /// </summary>
    private const uint GL_QUADS = 7;
    private const uint GL_COLOR_BUFFER_BIT = 0x4000;
    private const uint GLUT_RGB = 0, GLUT_DOUBLE = 2;
    // GLUT's special keys
    public const int GLUT_KEY_LEFT = 100, GLUT_KEY_UP = 101, GLUT_KEY_RIGHT = 102;

    public delegate void DisplayFunc();
    public delegate void TimerFunc(int value);
    public delegate void SpecialFunc(int key, int x, int y);

    [DllImport("glut32.dll")]
    public static extern void glutInit(ref int argc, string[] argv);

    [DllImport("glut32.dll")]
    public static extern int glutCreateWindow(string title);

    [DllImport("glut32.dll")]
    public static extern void glutDisplayFunc(DisplayFunc func);

    [DllImport("glut32.dll")]
    public static extern void glutTimerFunc(uint millis, TimerFunc func, int value);

    [DllImport("glut32.dll")]
    public static extern void glutSpecialFunc(SpecialFunc func);

    [DllImport("glut32.dll")]
    public static extern void glutPostRedisplay();

    [DllImport("glut32.dll")]
    public static extern void glutSwapBuffers();

    [DllImport("opengl32.dll")]
    public static extern void glEnd();

    [DllImport("opengl32.dll")]
    public static extern void glBegin(uint mode);

    [DllImport("opengl32.dll")]
    public static extern void glClear(uint mask);

    [DllImport("glut32.dll")]
    public static extern void glutMainLoop();

    [DllImport("opengl32.dll")]
    public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);

    [DllImport("opengl32.dll")]
    public static extern void glClearColor(float red, float green, float blue, float alpha);

    [DllImport("glut32.dll")]
    public static extern void glutInitDisplayMode(uint mode);

    [DllImport("glut32.dll")]
    public static extern void glutInitWindowSize(int width, int height);

    [DllImport("glut32.dll")]
    public static extern void glutInitWindowPosition(int x, int y);

    [DllImport("opengl32.dll")]
    public static extern void glVertex2f(float x, float y);

    [DllImport("opengl32.dll")]
    public static extern void glColor3f(float red, float green, float blue);

    //obj, red, green, blue (1,0,0) is red
    public static void setColor(GraphicsObject x, float r2, float g2, float b2)
    {
        x.red = r2;
        x.green = g2;
        x.blue = b2;
    }

    //draws Square, good for board and whatnot
    public static void draw(Square x)
    {
        // Colour must be set before glBegin so all four vertices take it.
        glColor3f(x.red, x.green, x.blue);
        glBegin(GL_QUADS);
        // Insets of 0.1 on each side draw a 0.8 quad in a 1-unit cell; a square at (2, 3) spans
        // 2.1 to 2.9 and 3.1 to 3.9, leaving a gap between neighbours.
        glVertex2f((float)(x.x1 + .1), (float)(x.y1 + .1));
        glVertex2f((float)(x.x1 + .9), (float)(x.y1 + .1));
        glVertex2f((float)(x.x1 + .9), (float)(x.y1 + .9));
        glVertex2f((float)(x.x1 + .1), (float)(x.y1 + .9));
        glEnd();
    }

    /// <summary>
    /// Positions are in board cells, one unit per square.
    /// </summary>
    public static void setxy(Square x, float x1, float y1)
    {
        // no width & height because there is no scaling
        x.x1 = x1;
        x.y1 = y1;
    }

    public static void filled(GraphicsObject self, bool tf)
    {
        self.filled = tf;
    }

    public static bool isFilled(GraphicsObject self)
    {
        return self.filled;
    }

    public static float getx(Square x) //returns x1
    {
        return x.x1;
    }

    public static float gety(Square x)
    {
        return x.y1;
    }

    // the game: the falling piece, the pieces that have landed, and whether the game is over
    public static tetrad piece;
    public static List<tetrad> landed = new List<tetrad>();
    public static bool gameOver;
    static Random random = new Random();
    // kept here so the callbacks GLUT holds are not collected
    static readonly DisplayFunc displayFunc = display;
    static readonly TimerFunc timerFunc = timer;
    static readonly SpecialFunc specialFunc = special;

    public static void Main(string[] args)
    {
        // glut32.dll and opengl32.dll are the Windows names
        if (!OperatingSystem.IsWindows())
        {
            NativeLibrary.SetDllImportResolver(typeof(Module).Assembly, (name, assembly, path) =>
                NativeLibrary.Load(name == "glut32.dll" ? "libglut.so.3.12" : "libGL.so.1"));
        }
        int argc = 1;
        glutInit(ref argc, new[] { "Security" });
        glutInitDisplayMode(GLUT_DOUBLE | GLUT_RGB);
        glutInitWindowSize(200, 400); // 20 pixels a cell
        glutInitWindowPosition(100, 100);
        glutCreateWindow("Security");
        glClearColor(0, 0, 0, 1);
        glOrtho(0, 10, 0, 20, -1, 1); // one unit a cell, rows numbered upward from 0
        glutDisplayFunc(displayFunc);
        glutTimerFunc(500, timerFunc, 0);
        glutSpecialFunc(specialFunc);
        spawn();
        glutMainLoop();
    }

    //new piece of a random shape, its top square at column 4, row 19
    public static void spawn()
    {
        piece = new tetrad();
        piece.orientation = random.Next(7);
        piece.spawnTetrad(4, 19);
        foreach (Square s in piece.tarray) filled(s, true);
    }

    //true if a square of the falling piece, moved by (dx, dy), is on a filled square of a landed piece
    public static bool hits(int dx, int dy)
    {
        foreach (tetrad t in landed)
        {
            for (int i = 0; i < 4; i += 1)
            {
                for (int j = 0; j < 4; j += 1)
                {
                    if (isFilled(t.tarray[j]) && t.getPieceX(j) == piece.getPieceX(i) + dx && t.getPieceY(j) == piece.getPieceY(i) + dy) return true;
                }
            }
        }
        return false;
    }

    //one step of the game: the piece drops a row, or lands and the next one spawns
    public static void tick()
    {
        if (gameOver) return;
        if (!piece.bottom() && !hits(0, -1))
        {
            piece.dropThing();
            return;
        }
        landed.Add(piece);
        for (int row = 0; row < 20; row += 1)
        {
            while (landed.Sum(t => t.countRow(row)) == 10)
            {
                foreach (tetrad t in landed) t.clearRow(row);
            }
        }
        gameOver = piece.getLargest() >= 19;
        if (gameOver) Console.WriteLine("Game over");
        else spawn();
    }

    //left and right move the piece, up turns it; a move onto a landed square or below row 0 is taken back
    public static void key(int k)
    {
        if (gameOver) return;
        float[] x = piece.tarray.Select(getx).ToArray();
        float[] y = piece.tarray.Select(gety).ToArray();
        if (k == GLUT_KEY_LEFT) piece.moveLeft();
        if (k == GLUT_KEY_RIGHT) piece.moveRight();
        if (k == GLUT_KEY_UP) piece.rotatingSpecial(90);
        if (hits(0, 0) || piece.tarray.Any(s => gety(s) < 0))
        {
            for (int i = 0; i < 4; i += 1) setxy(piece.tarray[i], x[i], y[i]);
        }
    }

    static void display()
    {
        glClear(GL_COLOR_BUFFER_BIT);
        foreach (tetrad t in landed.Append(piece))
        {
            foreach (Square s in t.tarray)
            {
                if (isFilled(s)) draw(s);
            }
        }
        glutSwapBuffers();
    }

    static void timer(int value)
    {
        tick();
        glutPostRedisplay();
        glutTimerFunc(500, timerFunc, 0);
    }

    static void special(int k, int x, int y)
    {
        key(k);
        glutPostRedisplay();
    }
}
