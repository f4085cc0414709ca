/*
 * Simulates a particle bound in a one-dimensional finite square well of depth V and half-width LL,
 * drawing either its energy levels, a wave function or a probability density on one of three tabs.
 * Window_Loaded and the slider set LL, and LL_Changed then derives nMax and refills the
 * quantum-number combo. Each handler redraws only the active tab. EnergyLevel finds a root of Even
 * or Odd, and DispWF and DispProb reuse that energy to build normalised curves. Pixel positions
 * are divided by SCL before entering any formula, while energies are plotted directly as pixels
 * above the well floor.
 */
namespace SquareWell
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        #region variables
        float LL;    // 箱の半幅，a/2
        /// <summary>
        /// Counts from zero, so nMax + 1 levels exist. It is recomputed whenever LL changes and
        /// bounds both the combo items and the visible E lines.
        /// </summary>
        int nMax;    // 可能な最大の量子数
        int n;       // 量子数選択
        const float PI = 3.14159265f;
        /// <summary>
        /// V is used both as an energy and as the well's drawn height in pixels, because energies
        /// are plotted one unit per pixel.
        /// </summary>
        const float x0 = 160f, V = 80f; // x0:箱の中心x座標，V:ポテンシャル

        /// <summary>
        /// Positions in pixels are divided by SCL before they enter sin, cos, tan or exp.
        /// </summary>
        const float SCL = 60.0f;	// 単位スケール
        const float AW  = 50.0f;	// 波動関数の初期振幅
        const float AP  = 50.0f;	// 確率の初期振幅
        /// <summary>
        /// The lines are created once in the constructor. DispLevels shows the first nMax + 1 of
        /// them and hides the rest.
        /// </summary>
        private Line[] E = new Line[12]; // エネルギー準位表示用　最大数 11
        #endregion

       #region general
        public MainWindow()
        {
            // InitializeComponent must run first so that canvas1 exists before the level lines are
            // added to it.
            InitializeComponent();
            // エネルギー準位表示用
            for (int i = 0; i < E.Length; i++)
            {
                E[i] = new Line();
                E[i].Stroke = Brushes.Pink;
                canvas1.Children.Add(E[i]);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // LL must be set before LL_Changed is called, because nMax is derived from it.
            LL = 50f;       // 箱の半幅の初期値
            n = 0;          // 初期基底状態
            LL_Changed();   // 箱の幅に伴う初期処理
            tabControl1.SelectedIndex = 0; // 初期表示

            DispLevels();  // 初期エネルギー準位表示
        }

        private void LL_Changed()
        /* 箱の半幅が変わったときの処理 */
        {
            int i;
            // A bound level needs an energy below V, which allows about 2*sqrt(V)*(LL/SCL)/PI + 1
            // levels. For LL = 50 the expression gives 2*8.944*50/60/3.1416 ≈ 4.75, so nMax = 4
            // and the combo offers 0 to 4.
            nMax = (int)(2.0 * Math.Sqrt(V) * LL / SCL / PI);

            comboBoxN.Items.Clear();
            for (i = 0; i <= nMax; i++) comboBoxN.Items.Add(i);
            // Keeps n valid when the well narrows. For example, if n = 3 and nMax falls to 2, the
            // selection restarts from the ground state rather than keeping an index with no item.
            if (n > nMax) n = 0;
            comboBoxN.SelectedValue = n;
        }

        private void DispPot(float y0)
        /* ポテンシャルを描く
           y0: 底のy座標（プロット領域の下端）*/
        {
            PointCollection pc = new PointCollection();

            // Only the active tab's shapes are moved. Tab 0 gets a full potential polyline, while
            // the other two tabs only get their baseline and the two wall lines at x0 ± LL.
            switch (tabControl1.SelectedIndex)
            {
                case 0: //  エネルギー準位
                    base1.Y1 = base1.Y2 = y0;
                    // The polyline runs at height V outside the well and drops to the floor y0
                    // between x0 - LL and x0 + LL, spanning the 320-pixel plot.
                    pc.Add(new Point(0f, y0 - V));
                    pc.Add(new Point(x0 - LL, y0 - V));
                    pc.Add(new Point(x0 - LL, y0));
                    pc.Add(new Point(x0 + LL, y0));
                    pc.Add(new Point(x0 + LL, y0 - V));
                    pc.Add(new Point(320f, y0-V));
                    pot1.Points = pc;
                    break;
                case 1: //  波動関数
                    base2.Y1 = base2.Y2 = y0;
                    pot2L.X1 = pot2L.X2 = x0 - LL;
                    pot2R.X1 = pot2R.X2 = x0 + LL;
                    break;
                case 2: //  確率
                    base3.Y1 = base3.Y2 = y0;
                    pot3L.X1 = pot3L.X2 = x0 - LL;
                    pot3R.X1 = pot3R.X2 = x0 + LL;
                    break;
            }
        }
        #endregion

        #region explanations of energy level
        private void DispLevels()
        {
            const float y0 = 150f;
            DispPot(y0);

            float E0;

            for (int i = 0; i <= nMax; i++ )
            {
                E[i].X1 = x0 - LL;
                E[i].X2 = x0 + LL;
                E0 = EnergyLevel(i);
                // Energy is drawn one pixel per unit above the floor. A level at E0 = 3.5
                // therefore sits 3.5 pixels above y0, and the rim at V = 80 sits 80 pixels up.
                E[i].Y1 = E[i].Y2 = y0 - E0;
                E[i].Visibility = System.Windows.Visibility.Visible;
                // The selected level is drawn red. Resetting the other lines to pink clears the
                // colour left by a previous selection.
                if (i == n) E[i].Stroke = Brushes.Red; else E[i].Stroke = Brushes.Pink;
            }
            for (int i = nMax+1; i < E.Length; i++) E[i].Visibility = System.Windows.Visibility.Hidden;
        }

        private float EnergyLevel(int nn)
        /* 二分法によるエネルギー準位の計算
        nnは量子数, 関数Even,Oddは求める根の条件式 */
        {
            float E0;
            // Bracket for bisection: the nn-th root lies between the infinite-well-style values
            // (nn*PI/2*SCL/LL)^2 and ((nn+1)*PI/2*SCL/LL)^2, less 0.01 and capped at V.
            float Emin = PI / 2f * nn * SCL / LL;
            Emin *= Emin;
            float Emax = PI / 2f * (nn + 1) * SCL / LL;
            Emax *= Emax;
            Emax -= 0.01F;    // EとV0が等しくなって計算が発散するのを防ぐ。
            // Capping at V keeps sqrt(V - EE) real in Even and Odd when the bracket of the top
            // level would otherwise pass the rim.
            if (Emax > V) Emax = V;

            float F, diff;
            // The step starts at half the bracket width and is halved on every pass. Each step
            // moves against the sign of F, so E0 closes in on the root from either side.
            diff = (Emax - Emin) / 2f;
            E0 = Emin;
            // For nn = 0 and LL = 50 the bracket runs from 0 to about 3.54. Even(0) = -sqrt(80) ≈
            // -8.94, so the first step raises E0 by about 1.77.
            while (true)
            {
                // Even quantum numbers give states symmetric about x0 and odd ones give
                // antisymmetric states, so the parity of nn selects the matching condition.
                if (nn % 2 == 1) F = Odd(E0); // 奇数
                else F = Even(E0);            // 偶数
                // The loop stops on the size of F, not on the step size.
                if (Math.Abs(F) < 0.01) { break; }
                E0 = E0 - Math.Sign(F) * diff;
                diff /= 2f;
            }

            return E0;
        }

        /// <summary>
        /// Root condition for symmetric states. Matching cos inside the well to a decaying
        /// exponential outside gives k tan(k a) = kappa, with k = sqrt(EE), kappa = sqrt(V - EE)
        /// and a = LL/SCL.
        /// </summary>
        private float Even(float EE)
        {
            float x = (float)Math.Sqrt(EE);
            float z = (float)Math.Sqrt(V - EE);
            return x * (float)Math.Tan(x * LL / SCL) - z;
        }

        /// <summary>
        /// Root condition for antisymmetric states. Matching sin inside the well gives -k cot(k a)
        /// = kappa, written here as -x / tan(x a) - z.
        /// </summary>
        private float Odd(float EE)
        {
            float x = (float)Math.Sqrt(EE);
            float z = (float)Math.Sqrt(V - EE);
            return -x / (float)Math.Tan(x * LL / SCL) - z;
        }
        #endregion

        #region wave function
        /// <summary>
        /// Draws the selected state at baseline 100 and recomputes its energy on every call.
        /// </summary>
        private void WaveFunction()
        { 
            const float y0 = 100f;
            DispPot(y0);
            DispWF(y0, EnergyLevel(n));
        }

        private void DispWF(float y0, float E)
        {
        // As: 束縛領域の振幅係数，Ao: 外部の振幅係数
            float As, Ao, AAsq, AAoq, q, p, kk;
            float sinc, sins, cosc, AA, fexp;
            PointCollection pc = new PointCollection();

            // p is the wavenumber inside the well, q is the decay rate outside, and kk = p*a is
            // the phase at the wall. fexp = exp(q*a) rescales the outside exponential so that it
            // equals the inside value at x0 ± LL.
            p = (float)Math.Sqrt(E);
            q = (float)Math.Sqrt(V - E);
            kk = p * LL / SCL;
            sinc = (float)Math.Sin(2.0F * kk);
            fexp = (float)Math.Exp(q * LL / SCL);
            if (n % 2 == 0)
            {
                cosc = (float)Math.Cos(kk);
                // The integral of cos^2 over the well is a + sin(2kk)/(2p), and each tail adds
                // cos^2(kk)/(2q), giving a total of As^2 * AAsq/(2p). Setting that total to 1
                // gives As on the next line.
                AAsq = 2f * kk + sinc + 2f * p * cosc * cosc / q;
                As = (float)Math.Sqrt(2f * p / AAsq);
                Ao = As * cosc * fexp;
                // AAsq and AAoq are reused from here on as pixel amplitudes scaled by AW.
                AAsq = AW * As;
		        AAoq = AW * Ao;
                // Adds one point per pixel from 0 to 320. Each point uses y0 - AA because canvas y
                // grows downward.
                for (float x = 0f; x <= 320f; x++)
                {
                    if (x < x0 - LL) AA = AAoq * (float)Math.Exp(q * (x - x0) / SCL);
                    else {
                        if (x < x0 + LL) AA = AAsq * (float)Math.Cos(p * (x - x0) / SCL);
                        else AA = AAoq * (float)Math.Exp(-q * (x - x0) / SCL);
                    }
                    pc.Add(new Point(x, y0 - AA));
                }
            }
            else
            {
                sins = (float)Math.Sin(kk);
                // Same normalisation for the odd state using sin^2; the outside amplitude then
                // follows from continuity at the wall.
                AAsq = 2f * kk - sinc + 2f * p * sins * sins / q;
                As = (float)Math.Sqrt(2f * p / AAsq);
                Ao = As * sins * fexp;
                AAsq = AW * As;
		        AAoq = AW * Ao;
                for (float x = 0f; x <= 320f; x++)
                {
                    // The left tail is negated because sin is odd, which keeps the curve
                    // continuous at x0 - LL.
                    if (x < x0 - LL) AA = -AAoq * (float)Math.Exp(q * (x - x0) / SCL);
                    else {
                        if (x < x0 + LL) AA = AAsq * (float)Math.Sin(p * (x - x0) / SCL);
                        else AA = AAoq * (float)Math.Exp(-q * (x - x0) / SCL);
                    }
                    pc.Add(new Point(x, y0 - AA));
                }
            }
            wf.Points = pc;
        }
        #endregion

        #region probability
        private void Probability()
        {
            const float y0 = 180f;
            DispPot(y0);
            DispProb(y0, EnergyLevel(n));
        }

        private void DispProb(float y0, float E)
        {
        // As: 束縛領域の振幅係数，Ao: 外部の振幅係数
            float As, Ao, AAsq, AAoq, q, p, kk;
            float sinc, sins, cosc, coso, AA, fexp;
            PointCollection pc = new PointCollection();

            p = (float)Math.Sqrt(E);
            q = (float)Math.Sqrt(V - E);
            kk = p * LL / SCL;
            sinc = (float)Math.Sin(2.0F * kk);
            fexp = (float)Math.Exp(q * LL / SCL);
            if (n % 2 == 0)
            {
                cosc = (float)Math.Cos(kk);
                AAsq = 2f * kk + sinc + 2f * p * cosc * cosc / q;
                As = (float)Math.Sqrt(2f * p / AAsq);
                Ao = As * cosc * fexp;
                // The amplitudes are squared and the exponents below are doubled, so each point is
                // |psi|^2 of the state DispWF draws, scaled by AP instead of AW.
                AAsq = AP * As * As;
                AAoq = AP * Ao * Ao;
                for (float x = 0f; x <= 320f; x++)
                {
                    if (x < x0 - LL)
                    {
                        AA = AAoq * (float)Math.Exp(2f * q * (x - x0) / SCL);
                    }
                    else
                    {
                        if (x < x0 + LL)
                        {
                            coso = (float)Math.Cos(p * (x - x0) / SCL);
                            AA = AAsq * coso * coso;
                        }
                        else
                        {
                            AA = AAoq * (float)Math.Exp(-2f * q * (x - x0) / SCL);
                        }
                    }
                    pc.Add(new Point(x, y0 - AA));
                }
            }
            else
            {
                sins = (float)Math.Sin(kk);
                AAsq = 2f * kk - sinc + 2f * p * sins * sins / q;
                As = (float)Math.Sqrt(2f * p / AAsq);
                Ao = As * sins * fexp;
                AAsq = AP * As * As;
                AAoq = AP * Ao * Ao;
                for (float x = 0f; x <= 320f; x++)
                {
                    if (x < x0 - LL)
                    {
                        AA = AAoq * (float)Math.Exp(2f * q * (x - x0) / SCL);
                    }
                    else
                    {
                        if (x < x0 + LL)
                        {
                            // Reuses coso to hold the sine, so the inside density becomes sin^2.
                            coso = (float)Math.Sin(p * (x - x0) / SCL);
                            AA = AAsq * coso * coso;
                        }
                        else
                        {
                            AA = AAoq * (float)Math.Exp(-2f * q * (x - x0) / SCL);
                        }
                    }
                    pc.Add(new Point(x, y0 - AA));
                }
            }
            prob.Points = pc;
        }
        #endregion

        #region events
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        /* tab selection */
        {
            // Each tab draws its curve on demand, so switching tabs recomputes it with the current
            // LL and n.
            switch (tabControl1.SelectedIndex)
            {
                case 0:     // エネルギー準位
                    DispLevels();
                    break;
                case 1:     // 波動関数
                    WaveFunction();
                    break;
                case 2:     // 確率
                    Probability();
                    break;
            }
        }

        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        /* variation of half width of potential */
        {
            // The slider value is the half-width in pixels. LL_Changed must run before the redraw
            // so that nMax and n fit the new width.
            LL = (float)slider1.Value;
            LL_Changed();
            switch (tabControl1.SelectedIndex)
            {
                case 0:
                    DispLevels();
                    break;
                case 1:
                    WaveFunction();
                    break;
                case 2:
                    Probability();
                    break;
            }
        }

        private void comboBoxN_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when the combo has no selection, such as while LL_Changed clears
            // its items. Returning early keeps n unchanged in that case.
            if (comboBoxN.SelectedIndex < 0) return;
            // The items are 0 to nMax in order, so the index equals the quantum number.
            n = comboBoxN.SelectedIndex;
            switch (tabControl1.SelectedIndex)
            {
                case 0:
                    DispLevels();
                    break;
                case 1:
                    WaveFunction();
                    break;
                case 2:
                    Probability();
                    break;
            }
        }

        /// <summary>
        /// Shows fixed help text about the controls and the physics, without reading or changing
        /// any state.
        /// </summary>
        private void menuHelp_Click(object sender, RoutedEventArgs e)
        {
            string s = "●　井戸型ポテンシャルにおける定常状態\r\n\r\n" +
                "1次元井戸型ポテンシャルに束縛された粒子の定常状態の\r\n" +
                "　　・エネルギー準位\r\n　　・波動関数（時間変化部を除く）\r\n　　・存在確率\r\nを表示します。" +
                "\r\n\r\n左上のドロップダウンリストで量子数nの変更ができます。" +
                "\r\n下部のスライダーでポテンシャルの幅を変更できます。" +
                "\r\nこれらがフォーカスを持っているときは，カーソルキーでも" +
                "値の変更ができます。" +
                "\r\n\r\nnが1増えると，波動関数の節が1つ増えます。（n=節の数）" +
                "\r\nエネルギー順位がポテンシャルの上端に近いときは，古典論" +
                "では許されない領域への「浸み出し」が大きくなります。" +
                "\r\n\r\n幅が小さくなると，許されるエネルギーの間隔が広がり，" +
                "エネルギー準位の数も減ります。" +
                "このシミュレーションでは，最低1つの準位がありますが，" +
                "幅が狭くなりすぎると，束縛状態が存在し無くなります。" +
                "\r\n逆に幅が非常に大きくなると，エネルギー順位はほぼ連続的に" +
                "存在するようになり，古典論に近づきます。";
            MessageBox.Show(s, "説明");
        }

        private void menuEnd_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
