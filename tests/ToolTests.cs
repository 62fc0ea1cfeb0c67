/*
 * Tests that drive the running game through text commands and check the text those commands print
 * back. Each test starts a scene with Start and sends batches of commands through Run. It then
 * asserts on substrings of the returned output, so exact spacing and number formatting matter. The
 * last test also calls ObstacleManager directly between commands.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ToolTests : Play
{
    /// <summary>
    /// Path of the obstacle that the shape, colour and body-type tests inspect and change.
    /// </summary>
    const string Obstacle = "Level(Clone)/Obstacle";

    /// <summary>
    /// Sets the shape, waits 0.05 s, then inspects, so each shape assertion reads the object after
    /// the switch.
    /// </summary>
    string Shape(string value) => Run("set " + Obstacle + " Obstacle.shape " + value, "wait 0.05", "inspect " + Obstacle);

    [Fact]
    public void ScreenshotsCaptureLevelsOneToTwentyAndUnpassedTilesShowThem()
    {
        Start("--screenshots", "--scene", "game", "--screen", "270x480");
        string folder = Path.Combine(data, "Assets", "Resources", "LevelScreenShots");
        // Levels 1 to 20 must each have an image, and the next line requires that 21 has none, so
        // capture stops at 20.
        Assert.All(Enumerable.Range(1, 20), n => Assert.True(File.Exists(Path.Combine(folder, n + ".png"))));
        Assert.False(File.Exists(Path.Combine(folder, "21.png")));
        // Clicks back through the menus to chapter 1's level tiles before listing them.
        string page = Run("wait 0.1", "click TopMenu/HomeButton", "click LevelPage/BackButton", "click Chapter1/ChapterImg", "show");
        // The trailing space stops the value 10 from also satisfying the check for 1.
        Assert.Contains("Level1/Screenshot: 1 ", page);
        Assert.Contains("Level10/Screenshot: 10 ", page);
    }

    [Fact]
    public void ObstacleHasItsShapeAndIsPinnedByTheFixedPoint()
    {
        Start("--scene", "game");
        string obstacle = Run("inspect " + Obstacle);
        Assert.Contains("SpriteRenderer sprite=circle 4x4 color=RGBA(1, 0.8, 0, 1)", obstacle);
        Assert.Contains("CircleCollider2D sharedMaterial=obstacle", obstacle);
        Assert.Contains("HingeJoint2D connectedBody=Obstacle", Run("inspect FixedPoint"));
        Assert.Contains("(active)", Run("inspect FixedPoint/FixedPointSprite(Clone)"));
        // Checks the same object as the line before, this time for its sprite rather than its
        // active state.
        Assert.Contains("sprite=fixed_point", Run("inspect FixedPoint/FixedPointSprite(Clone)"));
    }

    [Fact]
    public void EditModePreviewsCharacterAndTargetAtAdjustmentScales()
    {
        Start("--scene", "game");
        Run("edit 3");
        Assert.Contains("关卡_3/CharacterPosition/Character (active)", Run("inspect Character"));
        Assert.Contains("关卡_3/TargetPosition/Target (active)", Run("inspect Target"));
        // Each scale shows up as a uniform localScale on all three axes in the next checks.
        Run("set Adjustment Adjustment.characterScale 2", "set Adjustment Adjustment.targetScale 0.5");
        Assert.Contains("localScale=(2, 2, 2)", Run("inspect Character"));
        Assert.Contains("localScale=(0.5, 0.5, 0.5)", Run("inspect Target"));
        // Edit mode's copy of the obstacle also swaps its collider when its shape changes.
        Assert.Contains("BoxCollider2D", Run("set 关卡_3/Obstacle Obstacle.shape Square", "inspect 关卡_3/Obstacle"));
    }

    [Fact]
    public void KeysAAndDMoveTheBodyAtSpeedFive()
    {
        Start("--scene", "game");
        Run("add Character PlayerMovement");
        // A key pressed for 5 gives a velocity of 5 along x: A gives -5 and D gives +5.
        Assert.Contains("velocity=(-5, 0)", Run("key A 5", "inspect Character"));
        Assert.Contains("velocity=(5, 0)", Run("key D 5", "inspect Character"));
        // Once no key is held, the velocity returns to zero.
        Assert.Contains("velocity=(0, 0)", Run("wait 0.1", "inspect Character"));
    }

    [Fact]
    public void DemoTileLoadsItsLevelNamedOnTheLabel()
    {
        Start("--scene", "Demo");
        string list = Run("show");
        // The newline stops "Number: 1" from matching "Number: 10".
        Assert.Contains("Levels/Level(Clone)/Number: 1\n", list);
        Assert.Contains("Levels/Level(Clone)/Number: 10\n", list);
        // The label that appears after the click must name level 4.
        Assert.Contains("text GameUI/TopMenu/LevelLabel: 关卡 4", Run("click Level(Clone)#4", "show"));
    }

    [Fact]
    public void ShapeSwitchAddsTheNewShapeAndRemovesTheOld()
    {
        Start("--scene", "game");
        string square = Shape("Square");
        Assert.Contains("SpriteRenderer sprite=square", square);
        Assert.Contains("BoxCollider2D sharedMaterial=obstacle", square);
        Assert.DoesNotContain("CircleCollider2D", square);
        string polygon = Shape("Polygon");
        Assert.Contains("PolygonCollider2D sharedMaterial=obstacle pathCount=1", polygon);
        Assert.Contains("MeshFilter mesh=Mesh(3 vertices, 1 triangles)", polygon);
        Assert.DoesNotContain("SpriteRenderer", polygon);
        Assert.DoesNotContain("BoxCollider2D", polygon);
        string custom = Shape("Custom");
        // Custom with no image set leaves a null sprite and removes the Polygon mesh parts.
        Assert.Contains("SpriteRenderer sprite=null", custom);
        Assert.DoesNotContain("MeshFilter", custom);
        Assert.DoesNotContain("ColliderToMesh", custom);
        // Giving the Custom shape an image brings back a sprite and a polygon collider.
        custom = Run("set " + Obstacle + " Obstacle.customObstacleImg rock", "inspect " + Obstacle);
        Assert.Contains("SpriteRenderer sprite=rock", custom);
        Assert.Contains("PolygonCollider2D sharedMaterial=obstacle", custom);
        string none = Shape("None");
        Assert.DoesNotContain("SpriteRenderer", none);
        Assert.DoesNotContain("Collider2D", none);
        Assert.Contains("CircleCollider2D sharedMaterial=obstacle", Shape("Circle"));
    }

    [Fact]
    public void NormalTypeObstaclesTakeTheFixedBlue()
    {
        Start("--scene", "game");
        Assert.Contains("color=RGBA(0.043, 0.6, 0.78, 1)", Run("set " + Obstacle + " Obstacle.obstacleType Normal", "inspect " + Obstacle));
    }

    [Fact]
    public void ObstaclesStayStaticUntilTheirTypeIsActivatedByTheFirstLine()
    {
        Start("--scene", "game");
        Assert.Contains("bodyType=Static", Run("inspect " + Obstacle));
        // Activating a type directly leaves the obstacle static; only the drawn line below makes
        // it dynamic.
        ObstacleManager.instance.activeObstacle(ObstacleType.Green);
        Assert.Contains("bodyType=Static", Run("inspect " + Obstacle));
        // A horizontal line of four points; after it, both the obstacle and the character report
        // Dynamic.
        Run("draw 300,900 400,900 500,900 600,900");
        Assert.Contains("bodyType=Dynamic", Run("inspect " + Obstacle));
        Assert.Contains("bodyType=Dynamic", Run("inspect Character"));
        ObstacleManager manager = ObstacleManager.instance;
        manager.addObstacle(ObstacleType.Normal, UnityEngine.Object.FindObjectOfType<GreenObstacle>());
        // Single throws unless exactly one Yellow obstacle is registered.
        manager.addObstacle(ObstacleType.Normal, manager.obstacles[ObstacleType.Yellow].Single());
        // Activating Normal after re-adding obstacles under it keeps the obstacle Dynamic.
        manager.activeObstacle(ObstacleType.Normal);
        Assert.Contains("bodyType=Dynamic", Run("inspect " + Obstacle));
    }
}
