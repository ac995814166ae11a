/*
 * Runs a two-player, turn-based box-pushing game on a WPF 3D viewport, driven by a 30 ms
 * DispatcherTimer. On each tick, Update3DEvent lets the player whose turn it is read the keyboard
 * through PlayerRed or PlayerBlue. That method moves the player one 100-unit cell per press,
 * pushes that player's own boxes, and counts steps until three of them hand the turn over. After
 * the turn logic, BoxRed and then BoxBlue remove any enemy box caught between two of their own
 * boxes and redraw every box from the position arrays. Player and box positions, the step counter
 * and key_held are fields that all of these methods share. A captured box is never deleted; its Y
 * is raised to 10000 instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using System.Media;

namespace Satisfaction
{
    /// <summary>
    /// Page1.xaml の相互作用ロジック
    /// </summary>
    public partial class Page1 : Page
    {
        /// <summary>
        /// Every game step happens in this timer's Tick handler. Input is read by checking key
        /// state once per tick, not through key events.
        /// </summary>
        DispatcherTimer interval_timer = new DispatcherTimer();

        /// <summary>
        /// Played on the tick a player finishes their third step and the turn passes.
        /// </summary>
        SoundPlayer turn_sound=new SoundPlayer(Properties.Resources.kettei);
        /// <summary>
        /// Played once for each enemy box that BoxRed or BoxBlue removes.
        /// </summary>
        SoundPlayer erase_sound = new SoundPlayer(Properties.Resources.SPECIAL4);

        /// <summary>
        /// Facing in degrees about the Y axis: 0 faces +Z, 180 faces -Z, 90 faces +X and -90 faces
        /// -X. The push switch reads this value, so only these four values are ever assigned.
        /// </summary>
        int red_angle;
        int blue_angle;

        /// <summary>
        /// Every move changes X or Z by exactly 100, so positions stay on whole multiples of 100
        /// and the exact equality tests against box positions keep working. Y stays 0.
        /// </summary>
        Vector3D red_pos = new Vector3D(900, 0, 0);
        Vector3D blue_pos = new Vector3D(0, 0, 900);

        /// <summary>
        /// Visual i draws the position at index i of box_red_pos or box_blue_pos, so each visual
        /// array must match its position array in length.
        /// </summary>
        ModelVisual3D[] box_red;
        ModelVisual3D[] box_blue;
        /// <summary>
        /// A box is live while its Y is below 10000. A captured box gets Y = 10000 but keeps its X
        /// and Z, and the blocking and capture tests skip it through the Y check.
        /// </summary>
        Vector3D[] box_red_pos;
        Vector3D[] box_blue_pos;

        /// <summary>
        /// Offsets to an own box two cells away in each of the four directions. Index k must match
        /// middle_x and middle_z.
        /// </summary>
        int[] pair_x = { 200, -200, 0, 0 };
        int[] pair_z = { 0, 0, 200, -200 };

        /// <summary>
        /// Midpoint offsets matching pair_x and pair_z at the same index: half of each.
        /// </summary>
        int[] middle_x = { 100, -100, 0, 0 };
        int[] middle_z = { 0, 0, 100, -100 };

        /// <summary>
        /// Shared between both players. It is set on the tick a move is made and cleared on any
        /// tick where the active player's method sees none of its direction keys down.
        /// </summary>
        bool key_held = false;

        /// <summary>
        /// 0 is red's turn and 1 is blue's turn. States 2 and 3 each last one tick with no player
        /// input before red plays again.
        /// </summary>
        int turn = 0;
        /// <summary>
        /// Counts the moves made in the current turn. The active player's method resets it to 0
        /// when it reaches 3.
        /// </summary>
        int step = 0;

        public Page1()
        {
            InitializeComponent();
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), this);

            interval_timer.Interval = TimeSpan.FromMilliseconds(30);    // on every 0.03seconds
            interval_timer.Tick += Update3DEvent;
            interval_timer.IsEnabled = true;
            interval_timer.Start();

            //カメラ位置
            Camera_Satisfaction.Position = new Point3D(2800, 2300, 2800);
            // Looking along (-1,-1,-1) from (2800,2300,2800) points the camera down and diagonally
            // back toward the origin, where the board lies.
            Camera_Satisfaction.LookDirection = new Vector3D(-1, -1, -1);
            Camera_Satisfaction.UpDirection = new Vector3D(0, 1, 0);

            //光源の向き
            Light_Satisfaction.Direction = new Vector3D(-1, -1, -1);

            // Index 0 reuses the box declared in the XAML. Indices 1 to 3 are new visuals, so each
            // can carry its own Transform.
            box_red = new ModelVisual3D[4];

            box_red[0] = Character_Satisfaction_Box_Red;

            for (int i = 1; i < box_red.Length; i++)
            {
                box_red[i] = new ModelVisual3D();

                // Clone gives each new visual its own copy of the model. The visual must also be
                // added to the viewport's Children, or it is never drawn.
                box_red[i].Content = Character_Satisfaction_Box_Red.Content.Clone();

                SatisfactionViewport3D.Children.Add(box_red[i]);
            }

            box_red_pos = new Vector3D[4];

            for (int i = 0; i < box_red_pos.Length; i++)
            {
                // Red boxes start on a diagonal: (100,0,800), (300,0,600), (500,0,400) and
                // (700,0,200).
                box_red_pos[i] = new Vector3D(i * 200 + 100, 0, 800 - i * 200);
            }

            box_blue = new ModelVisual3D[4];

            // Blue visuals are built the same way as the red ones, starting from the blue box
            // declared in the XAML.
            box_blue[0] = Character_Satisfaction_Box_Blue;

            for (int i = 1; i < box_blue.Length; i++)
            {
                box_blue[i] = new ModelVisual3D();

                box_blue[i].Content = Character_Satisfaction_Box_Blue.Content.Clone();

                SatisfactionViewport3D.Children.Add(box_blue[i]);
            }

            box_blue_pos = new Vector3D[4];

            for (int i = 0; i < box_blue_pos.Length; i++)
            {
                // Blue boxes start at (200,0,200), (400,0,300), (600,0,400) and (800,0,500). No
                // blue box shares a cell with a red one at the start.
                box_blue_pos[i] = new Vector3D(i * 200 + 200, 0, i * 100 + 200);
            }

            //画面に表示
            PlayerRed();
            // These two calls place both player models at their starting transforms before the
            // first tick. Their return values are discarded.
            PlayerBlue();
        }

        //----------------------------------------------------------
        // タイマーごとのターン処理と箱の描画
        //----------------------------------------------------------
        void Update3DEvent(object sender, EventArgs e)
        {
            // Only the active player's method runs on a tick. Blue's third step leads through
            // states 2 and 3, one tick each, before red's turn starts again.
            switch (turn)
            {
                case 0:
                    if (PlayerRed())
                    {
                        turn = 1;
                        turn_sound.Play();
                    }
                    break;

                case 1:
                    if (PlayerBlue())
                    {
                        turn = 2;
                        turn_sound.Play();
                    }
                    break;
                case 2:
                    turn = 3;
                    break;
                case 3:
                    turn = 0;
                    break;
            }
            // Captures and redraws run on every tick, whatever the turn, so a capture happens on
            // the same tick as the push that sets it up. BoxRed runs first, so a blue box it
            // removes is already dead when BoxBlue looks for blue pairs.
            BoxRed();
            BoxBlue();
        }

        /// <summary>
        /// Handles one tick of red's turn using the arrow keys and returns true once three steps
        /// are done, which hands the turn over. A held key counts as one step only: key_held is set on
        /// the first tick the key is seen and cleared only on a tick with no arrow key down.
        /// </summary>
        bool PlayerRed()
        {
            // Each direction first checks whether the move is allowed. An own box directly ahead
            // may be pushed only if the cell beyond it (200 away) holds no live box of either
            // colour. A blue box directly ahead always blocks. A blocked move returns false before
            // key_held or step change.
            if(Keyboard.IsKeyDown(Key.Left))
            {
                // The branches form an else-if chain, so when several arrow keys are down, the
                // first in the order Left, Right, Up, Down wins. Example: red at (400,0,600) with
                // a red box at (300,0,600) cannot move Left if any live box sits at (200,0,600).
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].Z == red_pos.Z && box_red_pos[i].X == red_pos.X - 100)
                    {
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].Z == red_pos.Z && box_red_pos[j].X == red_pos.X - 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].Z == red_pos.Z && box_blue_pos[j].X == red_pos.X - 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                // Each early return here skips the transform update and the step check for this
                // tick and leaves key_held unchanged.
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].Z == red_pos.Z && box_blue_pos[i].X == red_pos.X - 100)
                    {
                        return false;
                    }
                }
                // Only the first tick of a press moves the player. While key_held stays true, later
                // ticks of the same press skip this block.
                if (!key_held)
                {
                    key_held = true;
                    red_angle = -90;
                    // The position changes before the push loop below, which looks for an own box
                    // that now shares the player's cell.
                    red_pos.X -= 100;
                    step++;
                }
            }
            else if(Keyboard.IsKeyDown(Key.Right))
            {
                // Right mirrors Left on the +X side, with facing 90.
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].Z == red_pos.Z && box_red_pos[i].X == red_pos.X + 100)
                    {
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].Z == red_pos.Z && box_red_pos[j].X == red_pos.X + 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].Z == red_pos.Z && box_blue_pos[j].X == red_pos.X + 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].Z == red_pos.Z && box_blue_pos[i].X == red_pos.X + 100)
                    {
                        return false;
                    }
                }
                if (!key_held)
                {
                    key_held = true;
                    red_angle = 90;
                    red_pos.X += 100;
                    step++;
                }
            }
            else if(Keyboard.IsKeyDown(Key.Up))
            {
                // Up moves toward -Z with facing 180, and its checks mirror Left along the Z axis.
                for(int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].X == red_pos.X && box_red_pos[i].Z == red_pos.Z - 100)
                    {
                        for(int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].X == red_pos.X && box_red_pos[j].Z == red_pos.Z - 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].X == red_pos.X && box_blue_pos[j].Z == red_pos.Z - 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for(int i = 0; i < box_blue_pos.Length; i++)
                {
                    if(box_blue_pos[i].Y < 10000 && box_blue_pos[i].X == red_pos.X && box_blue_pos[i].Z == red_pos.Z - 100)
                    {
                        return false;
                    }
                }
                if (!key_held)
                {
                    key_held = true;
                    red_angle = 180;
                    red_pos.Z -= 100;
                    step++;
                }
            }
            else if(Keyboard.IsKeyDown(Key.Down))
            {
                // Down moves toward +Z with facing 0.
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].X == red_pos.X && box_red_pos[i].Z == red_pos.Z + 100)
                    {
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].X == red_pos.X && box_red_pos[j].Z == red_pos.Z + 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].X == red_pos.X && box_blue_pos[j].Z == red_pos.Z + 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].X == red_pos.X && box_blue_pos[i].Z == red_pos.Z + 100)
                    {
                        return false;
                    }
                }
                if (!key_held)
                {
                    key_held = true;
                    red_angle = 0;
                    red_pos.Z += 100;
                    step++;
                }
            }
            else
            {
                // Releasing all arrow keys re-arms key_held so the next press can step again.
                key_held = false;
            }
            // The push step: a red box whose X and Z equal the player's new cell moves one more
            // cell in the facing direction. The match tests only X and Z. Once pushed, the box no
            // longer shares the player's cell, so a key held over later ticks does not push it
            // again.
            if (key_held)
            {
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (red_pos.X == box_red_pos[i].X && red_pos.Z == box_red_pos[i].Z)
                    {
                        // Example: red at (500,0,400) presses Down and moves to (500,0,500). A red
                        // box at (500,0,500) then sees red_angle 0 and moves to (500,0,600).
                        switch (red_angle)
                        {
                            case 0:
                                box_red_pos[i].Z += 100;
                                break;
                            case -90:
                                box_red_pos[i].X -= 100;
                                break;
                            case 90:
                                box_red_pos[i].X += 100;
                                break;
                            case 180:
                                box_red_pos[i].Z -= 100;
                                break;
                        }
                    }
                }
            }
            // The player model's Transform must be a Transform3DGroup whose child 2 is a
            // RotateTransform3D and child 3 a TranslateTransform3D. Otherwise the as casts return
            // null and the lines below throw. Children 0 and 1 are not touched.
            Transform3DGroup player_transform = Character_Satisfaction_Player_Red.Transform as Transform3DGroup;
            TranslateTransform3D player_translate = player_transform.Children[3] as TranslateTransform3D;
            RotateTransform3D player_rotate = player_transform.Children[2] as RotateTransform3D;
            // A new rotation replaces the old one on every call, so the model shows the current
            // facing and not an accumulated turn.
            player_rotate.Rotation = new AxisAngleRotation3D(new Vector3D(0, 1, 0), red_angle);
            player_translate.OffsetX = red_pos.X;
            player_translate.OffsetY = red_pos.Y;
            player_translate.OffsetZ = red_pos.Z;
            // Example: three separate Left presses raise step to 1, 2 and 3. The tick of the third
            // press resets it and returns true, so the next player starts from 0.
            if (step >= 3)
            {
                step = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rules as PlayerRed, but for blue with W, A, S and D. Red boxes directly ahead
        /// block, and only blue boxes are pushed. key_held is shared with red, so a key still held when
        /// the turn changes keeps it set until all of these keys are released.
        /// </summary>
        bool PlayerBlue()
        {
            // A moves toward -X with facing -90, D toward +X with 90, W toward -Z with 180 and S
            // toward +Z with 0, the same as the arrow keys for red. If several are down, the order
            // of priority is A, D, W, S.
            if (Keyboard.IsKeyDown(Key.A))
            {
                // Example: blue at (500,0,300) pressing A with a blue box at (400,0,300) is
                // refused if any live box sits at (300,0,300).
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].Z == blue_pos.Z && box_blue_pos[i].X == blue_pos.X - 100)
                    {
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].Z == blue_pos.Z && box_blue_pos[j].X == blue_pos.X - 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].Z == blue_pos.Z && box_red_pos[j].X == blue_pos.X - 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].Z == blue_pos.Z && box_red_pos[i].X == blue_pos.X - 100)
                    {
                        return false;
                    }
                }
                // Blue's moves count on the same step field that red uses.
                if (!key_held)
                {
                    key_held = true;
                    blue_angle = -90;
                    blue_pos.X -= 100;
                    step++;
                }
            }
            else if (Keyboard.IsKeyDown(Key.D))
            {
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].Z == blue_pos.Z && box_blue_pos[i].X == blue_pos.X + 100)
                    {
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].Z == blue_pos.Z && box_blue_pos[j].X == blue_pos.X + 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].Z == blue_pos.Z && box_red_pos[j].X == blue_pos.X + 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].Z == blue_pos.Z && box_red_pos[i].X == blue_pos.X + 100)
                    {
                        return false;
                    }
                }
                if (!key_held)
                {
                    key_held = true;
                    blue_angle = 90;
                    blue_pos.X += 100;
                    step++;
                }
            }
            else if (Keyboard.IsKeyDown(Key.W))
            {
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].X == blue_pos.X && box_blue_pos[i].Z == blue_pos.Z - 100)
                    {
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].X == blue_pos.X && box_blue_pos[j].Z == blue_pos.Z - 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].X == blue_pos.X && box_red_pos[j].Z == blue_pos.Z - 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].X == blue_pos.X && box_red_pos[i].Z == blue_pos.Z - 100)
                    {
                        return false;
                    }
                }
                if (!key_held)
                {
                    key_held = true;
                    blue_angle = 180;
                    blue_pos.Z -= 100;
                    step++;
                }
            }
            else if (Keyboard.IsKeyDown(Key.S))
            {
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (box_blue_pos[i].Y < 10000 && box_blue_pos[i].X == blue_pos.X && box_blue_pos[i].Z == blue_pos.Z + 100)
                    {
                        for (int j = 0; j < box_blue_pos.Length; j++)
                        {
                            if (box_blue_pos[j].Y < 10000 && box_blue_pos[j].X == blue_pos.X && box_blue_pos[j].Z == blue_pos.Z + 200)
                            {
                                return false;
                            }
                        }
                        for (int j = 0; j < box_red_pos.Length; j++)
                        {
                            if (box_red_pos[j].Y < 10000 && box_red_pos[j].X == blue_pos.X && box_red_pos[j].Z == blue_pos.Z + 200)
                            {
                                return false;
                            }
                        }
                    }
                }
                for (int i = 0; i < box_red_pos.Length; i++)
                {
                    if (box_red_pos[i].Y < 10000 && box_red_pos[i].X == blue_pos.X && box_red_pos[i].Z == blue_pos.Z + 100)
                    {
                        return false;
                    }
                }
                if (!key_held)
                {
                    key_held = true;
                    blue_angle = 0;
                    blue_pos.Z += 100;
                    step++;
                }
            }
            else
            {
                // Any tick with none of W, A, S or D down clears key_held here, even while an
                // arrow key is still held from red's turn.
                key_held = false;
            }
            // Blue's push step works like red's but moves only blue boxes.
            if (key_held)
            {
                for (int i = 0; i < box_blue_pos.Length; i++)
                {
                    if (blue_pos.X == box_blue_pos[i].X && blue_pos.Z == box_blue_pos[i].Z)
                    {
                        switch (blue_angle)
                        {
                            case 0:
                                box_blue_pos[i].Z += 100;
                                break;
                            case -90:
                                box_blue_pos[i].X -= 100;
                                break;
                            case 90:
                                box_blue_pos[i].X += 100;
                                break;
                            case 180:
                                box_blue_pos[i].Z -= 100;
                                break;
                        }
                    }
                }
            }
            // The blue player model needs the same transform layout as the red one: a
            // RotateTransform3D at child 2 and a TranslateTransform3D at child 3.
            Transform3DGroup player_transform = Character_Satisfaction_Player_Blue.Transform as Transform3DGroup;
            TranslateTransform3D player_translate = player_transform.Children[3] as TranslateTransform3D;
            RotateTransform3D player_rotate = player_transform.Children[2] as RotateTransform3D;
            player_rotate.Rotation = new AxisAngleRotation3D(new Vector3D(0, 1, 0), blue_angle);
            player_translate.OffsetX = blue_pos.X;
            player_translate.OffsetY = blue_pos.Y;
            player_translate.OffsetZ = blue_pos.Z;
            // Returning true here sends the game into the two pause states before red's next turn.
            if (step >= 3)
            {
                step = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Red captures, then places all red box visuals. Two live red boxes 200 apart on a row or
        /// column (offsets pair_x, pair_z) remove a live blue box at the cell between them
        /// (offsets middle_x, middle_z).
        /// Example: red at (300,0,600) and (500,0,600) remove blue at (400,0,600).
        /// </summary>
        void BoxRed()
        {
            // Each ordered pair of distinct live red boxes is tested, so a sandwich is found
            // twice, once from i and once from j. On the second pass the blue box already has Y =
            // 10000 and fails the live check, so it is removed and its sound played only once.
            for(int i = 0; i < box_red_pos.Length; i++)
            {
                if(box_red_pos[i].Y < 10000)
                {
                    for (int j = 0; j < box_red_pos.Length; j++)
                    {
                        if (i != j && box_red_pos[j].Y < 10000)
                        {
                            for (int k = 0; k < pair_x.Length; k++)
                            {
                                if (box_red_pos[i].X + pair_x[k] == box_red_pos[j].X && box_red_pos[i].Z + pair_z[k] == box_red_pos[j].Z)
                                {
                                    for (int l = 0; l < box_blue_pos.Length; l++)
                                    {
                                        // The midpoint is measured from box i. Example with k = 0:
                                        // red boxes at i.X and i.X + 200 test for a blue box at
                                        // i.X + 100 on the same Z.
                                        if (box_blue_pos[l].Y < 10000 && box_blue_pos[l].X == box_red_pos[i].X + middle_x[k] && box_blue_pos[l].Z == box_red_pos[i].Z + middle_z[k])
                                        {
                                            // Raising Y to 10000 drops the box from every later
                                            // live check. The redraw of the blue boxes then lifts
                                            // its visual by the same amount.
                                            box_blue_pos[l].Y = 10000;
                                            erase_sound.Play();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // All visuals are redrawn, captured ones included. Each transform is a new pure
            // translation: the identity matrix with only its offsets set.
            for(int i = 0; i < box_red.Length; i++)
            {
                box_red[i].Transform = new MatrixTransform3D(new Matrix3D { OffsetX = box_red_pos[i].X, OffsetY = box_red_pos[i].Y, OffsetZ = box_red_pos[i].Z });
            }
        }
        /// <summary>
        /// Mirrors BoxRed for blue. Two live blue boxes 200 apart on a row or column remove a live
        /// red box at the cell between them, and then all blue visuals are redrawn. Because it runs
        /// after BoxRed in the same tick, it already sees red's captures from this tick. Example:
        /// blue boxes at (400,0,300) and (400,0,500) remove a red box at (400,0,400).
        /// </summary>
        void BoxBlue()
        {
            for (int i = 0; i < box_blue_pos.Length; i++)
            {
                if (box_blue_pos[i].Y < 10000)
                {
                    for (int j = 0; j < box_blue_pos.Length; j++)
                    {
                        if (i != j && box_blue_pos[j].Y < 10000)
                        {
                            for (int k = 0; k < pair_x.Length; k++)
                            {
                                if (box_blue_pos[i].X + pair_x[k] == box_blue_pos[j].X && box_blue_pos[i].Z + pair_z[k] == box_blue_pos[j].Z)
                                {
                                    for (int l = 0; l < box_red_pos.Length; l++)
                                    {
                                        // Setting the red box's Y to 10000 takes it out of red's
                                        // blocking and capture checks from now on.
                                        if (box_red_pos[l].Y < 10000 && box_red_pos[l].X == box_blue_pos[i].X + middle_x[k] && box_red_pos[l].Z == box_blue_pos[i].Z + middle_z[k])
                                        {
                                            box_red_pos[l].Y = 10000;
                                            erase_sound.Play();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Visual i always follows box_blue_pos[i], so a captured blue box is drawn at Y 10000.
            for (int i = 0; i < box_blue.Length; i++)
            {
                box_blue[i].Transform = new MatrixTransform3D(new Matrix3D { OffsetX = box_blue_pos[i].X, OffsetY = box_blue_pos[i].Y, OffsetZ = box_blue_pos[i].Z });
            }
        }
    }
}
