using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Norbezo.UiElements.Loaders
{
    public partial class WaveSpinner
    {
        #region Fields

        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private double _timerCount;
        private readonly List<TranslateTransform> _translateList = new List<TranslateTransform>();

        #endregion
        #region Constructor

        public WaveSpinner()
        {
            this.InitializeComponent();

            // Ajoute un TranslateTransform à chaque Ellipse dans LayoutRoot
            for (int i = 0; i < this.LayoutRoot.Children.Count; i++)
            {
                Ellipse item = this.LayoutRoot.Children[i] as Ellipse;
                if (item != null)
                {
                    // Each dot gets a phase from its index: dot 0 at -50, dot 19 at 45, so
                    // neighbours are offset along the wave.
                    TranslateTransform translate = new TranslateTransform { X = -50 + i * 5 };
                    _translateList.Add(translate);
                    // A group is used so that later transforms can be stacked on each dot without
                    // replacing the translate.
                    item.RenderTransform = new TransformGroup();
                    item.RenderTransformOrigin = new Point(0.5, 0.5);

                    ((TransformGroup)item.RenderTransform).Children.Add(translate);
                }
            }

            // Timer tick : T = 0.033 sec (30 fps)
            _timer.Tick += TimerOnTick;
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 33);
            _timer.Start();

            // A running DispatcherTimer keeps the control alive, so it stops while the spinner is
            // out of the visual tree and starts again when it is loaded back.
            Loaded += (sender, args) => _timer.Start();
            Unloaded += (sender, args) => _timer.Stop();
        }

        #endregion
        #region Methodes

        /// <summary>
        /// Y swings between -10 and 10; X is the phase input to the sine and is never changed here.
        /// </summary>
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            // 25 : Vitesse de l'onde
            _timerCount += 25;

            foreach (TranslateTransform translate in _translateList)
            {
                // The sine takes radians, so adding 25 per tick moves the phase about 4 radians,
                // not a smooth step.
                translate.Y = Math.Sin(translate.X + _timerCount) * 10;
            }
        }

        #endregion
    }
}
