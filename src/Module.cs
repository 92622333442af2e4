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

    [DllImport("glut32.dll")]
    public static extern void glutPostRedisplay();

    [DllImport("glut32.dll")]
    public static extern void glutSwapBuffers();

    [DllImport("opengl32.dll")]
    public static extern void glEnd();

    [DllImport("opengl32.dll")]
    public static extern void glBegin(uint p0);

    [DllImport("opengl32.dll")]
    public static extern void glClear(uint p0);

    [DllImport("glut32.dll")]
    public static extern void glutMainLoop();

    [DllImport("opengl32.dll")]
    public static extern void glOrtho(double p0, double p1, double p2, double p3, double p4, double p5);

    [DllImport("opengl32.dll")]
    public static extern void glClearColor(float p0, float p1, float p2, float p3);

    [DllImport("glut32.dll")]
    public static extern void glutInitDisplayMode(uint p0);

    [DllImport("glut32.dll")]
    public static extern void glutInitWindowSize(int p0, int p1);

    [DllImport("glut32.dll")]
    public static extern void glutInitWindowPosition(int p0, int p1);

    [DllImport("opengl32.dll")]
    public static extern void glVertex2f(float p0, float p1);

    [DllImport("opengl32.dll")]
    public static extern void glColor3f(float p0, float p1, float p2);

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
}
