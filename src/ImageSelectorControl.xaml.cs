using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace Painter
{
    /// <summary>
    /// Логика взаимодействия для ImageSelectorControl.xaml
    /// </summary>
    public partial class ImageSelectorControl : UserControl
    {
        /// <summary>
        /// Основное Занимаемое место на форме
        /// </summary>
        private const double mainPart = 0.6;
        /// <summary>
        /// Уменьшение размеров сторонних элементов
        /// </summary>
        private const double scale = 0.75;

        /// <summary>
        /// Источник коллекции изображений
        /// </summary>
        private ImageSource imageSource;
        /// <summary>
        /// Текущий индекс. -1, если коллекция не была инициализированна
        /// </summary>
        private int currentIndex = -1;
        /// <summary>
        /// Местоположение/размер элементов
        /// </summary>
        private Location[] locations;
        /// <summary>
        /// Анимации перемещения влево
        /// </summary>
        private DoubleAnimation[] leftAnimations;
        /// <summary>
        /// Анимации перемещения вправо
        /// </summary>
        private DoubleAnimation[] rightAnimations;
        /// <summary>
        /// Раскадровщики
        /// </summary>
        private Storyboard[] storyboards;
        /// <summary>
        /// Перемещаемые изображения
        /// </summary>
        private FrameworkElement[] images;
        /// <summary>
        /// Продолжительность анимации
        /// </summary>
        private readonly Duration duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));

        /// <summary>
        /// Источник коллекции изображений
        /// </summary>
        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("ImageSource");
                imageSource = value;
                OnImageSourceChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Индекс текущего изображения
        /// </summary>
        public int CurrentIndex
        {
            get { return currentIndex; }
            private set { currentIndex = value; }
        }

        /// <summary>
        /// Конструктор без параметров
        /// </summary>
        public ImageSelectorControl()
        {
            this.InitializeComponent();

            images = new FrameworkElement[5];
        }

        /// <summary>
        /// Инициализирует все необходимые переменные
        /// </summary>
        private void Init()
        {
            // Layout is computed once from ActualWidth/ActualHeight at the first ImageSource
            // assignment, so it must run after the control has been measured; later resizes do not
            // recompute it. Slot 2 is the centre square, 1 and 3 its neighbours, 0 and 4 are
            // off-centre outer slots.
            if (locations == null)
            {
                locations = new Location[5];
                double height = this.ActualHeight;
                double width = this.ActualWidth * mainPart;
                // The centre is a square whose side is the smaller of ActualHeight and 60% of
                // ActualWidth. Example: 1000x400 gives width 600, height 400, so the centre is
                // 400x400 at left 300, top 0.
                if (height > width)
                {
                    locations[2] = new Location((this.ActualWidth - width) / 2, (height - width) / 2, width, width);

                    height = width;
                }
                else
                {
                    locations[2] = new Location((this.ActualWidth - height) / 2, 0, height, height);
                    width = height;
                }

                // Side slots are 75% of the centre side and vertically centred. Continuing
                // 1000x400: side 300, top 50, slot 1 at left 0, slot 3 at left 700, slot 0 at
                // -300, slot 4 at 1000.
                width *= scale;
                height = (this.ActualHeight - width) / 2;

                locations[1] = new Location(locations[2].left - width, height, width, width);
                locations[3] = new Location(locations[2].left + locations[2].width, height, width, width);

                locations[0] = new Location(locations[1].left - width, height, width, width);
                locations[4] = new Location(locations[3].left + locations[3].width, height, width, width);

                // Subscribed inside the locations guard so the handler is attached only once even
                // if ImageSource is assigned again.
                this.MouseWheel += ImageSelectorControl_MouseWheel;
            }

            // Index layout shared by both animation arrays: 0 is the Left of the outer element,
            // 1-4 Left/Top/size of the element leaving or entering the centre, 5-8 the same for
            // the other moving element, 9 the Left of the far outer element. From/To values are
            // frozen here from locations.
            if (leftAnimations == null)
            {
                leftAnimations = new DoubleAnimation[10];
                leftAnimations[0] = new DoubleAnimation(locations[1].left, locations[0].left, duration);
                leftAnimations[1] = new DoubleAnimation(locations[2].left, locations[1].left, duration);
                leftAnimations[2] = new DoubleAnimation(locations[2].top, locations[1].top, duration);
                leftAnimations[3] = new DoubleAnimation(locations[2].width, locations[1].width, duration);
                leftAnimations[4] = new DoubleAnimation(locations[2].height, locations[1].height, duration);
                leftAnimations[5] = new DoubleAnimation(locations[3].left, locations[2].left, duration);
                leftAnimations[6] = new DoubleAnimation(locations[3].top, locations[2].top, duration);
                leftAnimations[7] = new DoubleAnimation(locations[3].width, locations[2].width, duration);
                leftAnimations[8] = new DoubleAnimation(locations[3].height, locations[2].height, duration);
                leftAnimations[9] = new DoubleAnimation(locations[4].left, locations[3].left, duration);
            }
            if (rightAnimations == null)
            {
                rightAnimations = new DoubleAnimation[10];
                rightAnimations[0] = new DoubleAnimation(locations[0].left, locations[1].left, duration);
                rightAnimations[1] = new DoubleAnimation(locations[1].left, locations[2].left, duration);
                rightAnimations[2] = new DoubleAnimation(locations[1].top, locations[2].top, duration);
                rightAnimations[3] = new DoubleAnimation(locations[1].width, locations[2].width, duration);
                rightAnimations[4] = new DoubleAnimation(locations[1].height, locations[2].height, duration);
                rightAnimations[5] = new DoubleAnimation(locations[2].left, locations[3].left, duration);
                rightAnimations[6] = new DoubleAnimation(locations[2].top, locations[3].top, duration);
                rightAnimations[7] = new DoubleAnimation(locations[2].width, locations[3].width, duration);
                rightAnimations[8] = new DoubleAnimation(locations[2].height, locations[3].height, duration);
                rightAnimations[9] = new DoubleAnimation(locations[3].left, locations[4].left, duration);
            }

            if (storyboards == null)
            {
                storyboards = new Storyboard[2];

                // Targets 3/4 and 7/8 are swapped relative to the width/height pairs they were
                // built from; this has no visible effect only because every Location has equal
                // width and height.
                Storyboard.SetTargetProperty(leftAnimations[0], new PropertyPath(Canvas.LeftProperty));
                Storyboard.SetTargetProperty(leftAnimations[1], new PropertyPath(Canvas.LeftProperty));
                Storyboard.SetTargetProperty(leftAnimations[2], new PropertyPath(Canvas.TopProperty));
                Storyboard.SetTargetProperty(leftAnimations[3], new PropertyPath(HeightProperty));
                Storyboard.SetTargetProperty(leftAnimations[4], new PropertyPath(WidthProperty));
                Storyboard.SetTargetProperty(leftAnimations[5], new PropertyPath(Canvas.LeftProperty));
                Storyboard.SetTargetProperty(leftAnimations[6], new PropertyPath(Canvas.TopProperty));
                Storyboard.SetTargetProperty(leftAnimations[7], new PropertyPath(HeightProperty));
                Storyboard.SetTargetProperty(leftAnimations[8], new PropertyPath(WidthProperty));
                Storyboard.SetTargetProperty(leftAnimations[9], new PropertyPath(Canvas.LeftProperty));

                // storyboards[1] is built but MovePrev starts its animations directly per element
                // with BeginAnimation.
                Storyboard temp = new Storyboard();
                foreach (DoubleAnimation item in leftAnimations)
                    temp.Children.Add(item);
                storyboards[0] = temp;

                temp = new Storyboard();
                foreach (DoubleAnimation item in rightAnimations)
                    temp.Children.Add(item);
                storyboards[1] = temp;
            }
        }

        /// <summary>
        /// Обработка события изментения источника изображений
        /// </summary>
        /// <param name="eventArgs">Параметры искомого события</param>
        private void OnImageSourceChanged(EventArgs eventArgs)
        {
            Init();
            // The pictures of an earlier source leave the canvas and the slots first.
            this.rootLayout.Children.Clear();
            Array.Clear(this.images, 0, this.images.Length);
            currentIndex = -1;
            // Places at most the first three images into slots 2, 3 and 4, so index 0 starts in
            // the centre and nothing sits to its left. With an empty source the loop never runs
            // and currentIndex stays at -1.
            for (int i = 0; i < (this.ImageSource.Count > 3 ? 3 : this.ImageSource.Count); i++)
            {
                PrepareImage(i, i + 2);
                currentIndex = 0;
            }
        }

        /// <summary>
        /// Создает изображение из источника и устанавливает параметры
        /// </summary>
        /// <param name="imageIndex">Индекс изображения в источнике</param>
        /// <param name="position">Элемент коллекции в котором будет храниться изображение</param>
        /// <returns>Возвращает указатель на созданный эелемент</returns>
        private Border PrepareImage(int imageIndex, int position)
        {
            Border tempImage = new Border();
            tempImage.Child = this.ImageSource[imageIndex];

            tempImage.Width = locations[position].width;
            tempImage.Height = locations[position].height;

            Canvas.SetLeft(tempImage, locations[position].left);
            Canvas.SetTop(tempImage, locations[position].top);

            tempImage.BorderThickness = new Thickness(1);
            tempImage.BorderBrush = Brushes.Red;

            // The images array is indexed by slot, not by picture index; MoveNext/MovePrev shift
            // it so each element stays with the slot it is animating towards.
            images[position] = tempImage;

            rootLayout.Children.Add(tempImage);
            return tempImage;
        }

        /// <summary>
        /// обработчик события прокурутки колесика мыши
        /// </summary>
        private void ImageSelectorControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
                MoveNext();
            else
                MovePrev();///Если колесико прокручено вверх

            e.Handled = true;///Пометить событие как обработанное
        }

        /// <summary>
        /// Удаляет переданный элемент с холста, если элемент на нем находится
        /// </summary>
        /// <param name="element">Элемент, который необходимо удалить</param>
        private void RemoveElement(FrameworkElement element)
        {
            if (this.rootLayout.Children.Contains(element))///Если элемент есть на холсте
                this.rootLayout.Children.Remove(element);///Удалить его оттуда
        }

        /// <summary>
        /// Убирает переданную анимацию из раскадровщика, если анимация была добавлена в него ранее
        /// </summary>
        /// <param name="storeboard">Раскадровщик, из которого анимацию нужно убрать</param>
        /// <param name="animation">Анимация, которую нужно убрать</param>
        private void CleanStoreboard(Storyboard storeboard, Timeline animation)
        {
            if (storeboard.Children.Contains(animation))///Если анимация есть в сториборде
                storeboard.Children.Remove(animation);///Удалить ее
        }

        private void FillStoreboard(Storyboard storeboard, Timeline animation)
        {
            if (!storeboard.Children.Contains(animation))///Если анимации нет в сториборде
                storeboard.Children.Add(animation);///Добавить ее
        }

        /// <summary>
        /// Сместить изображения влево, к следующему изображению
        /// </summary>
        public void MoveNext()
        {
            // Animations whose slot is empty are removed from the storyboard instead of left with
            // a stale target, since Begin would otherwise resolve a target that may have already
            // been removed from the canvas.
            if (CurrentIndex < ImageSource.Count - 1)///Если текущий индекс не является последним
            {
                if (images[1] != null)///Если элемент, который мы добавили при прокрутке колесика вниз, существует (изобрадения не дошли до края)
                {
                    FillStoreboard(this.storyboards[0], this.leftAnimations[0]);///Добавить анимацию движения влево в раскадровщик
                    Storyboard.SetTarget(this.leftAnimations[0], images[1]);///Указать новую цель для анимации
                }
                else///Если элемента, изображения которого собираются переместиться, нет, то
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[0]);///убрать соответствующую анимацию из раскадровщика

                if (images[2] != null)
                {
                    FillStoreboard(this.storyboards[0], this.leftAnimations[1]);
                    FillStoreboard(this.storyboards[0], this.leftAnimations[2]);
                    FillStoreboard(this.storyboards[0], this.leftAnimations[3]);
                    FillStoreboard(this.storyboards[0], this.leftAnimations[4]);
                    Storyboard.SetTarget(this.leftAnimations[1], images[2]);
                    Storyboard.SetTarget(this.leftAnimations[2], images[2]);
                    Storyboard.SetTarget(this.leftAnimations[3], images[2]);
                    Storyboard.SetTarget(this.leftAnimations[4], images[2]);
                }
                else
                {
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[1]);
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[2]);
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[3]);
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[4]);
                }

                if (images[3] != null)
                {
                    FillStoreboard(this.storyboards[0], this.leftAnimations[5]);
                    FillStoreboard(this.storyboards[0], this.leftAnimations[6]);
                    FillStoreboard(this.storyboards[0], this.leftAnimations[7]);
                    FillStoreboard(this.storyboards[0], this.leftAnimations[8]);
                    Storyboard.SetTarget(this.leftAnimations[5], images[3]);
                    Storyboard.SetTarget(this.leftAnimations[6], images[3]);
                    Storyboard.SetTarget(this.leftAnimations[7], images[3]);
                    Storyboard.SetTarget(this.leftAnimations[8], images[3]);
                }
                else
                {
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[5]);
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[6]);
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[7]);
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[8]);
                }

                if (images[4] != null)
                {
                    FillStoreboard(this.storyboards[0], this.leftAnimations[9]);
                    Storyboard.SetTarget(this.leftAnimations[9], images[4]);
                }
                else
                {
                    CleanStoreboard(this.storyboards[0], this.leftAnimations[9]);
                }

                // Slot 0 leaves the canvas without animating; slot 1 takes over the outer-left
                // position.
                if (this.images[0] != null)
                    RemoveElement(this.images[0]);

                // Begin is called before the array shift because the targets were bound to the
                // pre-shift slots above.
                storyboards[0].Begin();
                CurrentIndex += 1;///Инкрементируем текущий индекс
                for (int i = 0; i < images.Length - 1; i++)
                    images[i] = images[i + 1];
                images[4] = null;

                // Only loads a new right-hand element while a picture exists two steps ahead; near
                // the end slot 4 stays null.
                if (CurrentIndex < ImageSource.Count - 2)///Если свеже-текущий индекс еще не является предпоследним
                {
                    PrepareImage(CurrentIndex + 2, 4);///Добавляем следующее изображение
                }
            }
        }

        public void MovePrev()
        {
            if (CurrentIndex > 0)///Если текущий индекс не является первым
            {
                // Mirror of MoveNext, but each element is animated directly, so no storyboard
                // membership needs maintaining.
                if (this.images[3] != null)///Если элемент справа от центрального существует
                    this.images[3].BeginAnimation(Canvas.LeftProperty, rightAnimations[9]);

                if (this.images[2] != null)
                {
                    this.images[2].BeginAnimation(Canvas.LeftProperty, rightAnimations[5]);
                    this.images[2].BeginAnimation(Canvas.TopProperty, rightAnimations[6]);
                    this.images[2].BeginAnimation(HeightProperty, rightAnimations[7]);
                    this.images[2].BeginAnimation(WidthProperty, rightAnimations[8]);
                }
                if (this.images[1] != null)
                {
                    this.images[1].BeginAnimation(Canvas.LeftProperty, rightAnimations[1]);
                    this.images[1].BeginAnimation(Canvas.TopProperty, rightAnimations[2]);
                    this.images[1].BeginAnimation(HeightProperty, rightAnimations[3]);
                    this.images[1].BeginAnimation(WidthProperty, rightAnimations[4]);
                }
                if (this.images[0] != null)
                {
                    this.images[0].BeginAnimation(Canvas.LeftProperty, rightAnimations[0]);
                }
                if (this.images[4] != null)
                    RemoveElement(this.images[4]);

                CurrentIndex -= 1;///Декрементируем текущий индекс
                for (int i = this.images.Length - 1; i > 0; i--)
                    this.images[i] = this.images[i - 1];
                this.images[0] = null;

                // A new left-hand element is loaded only when the picture two steps back exists,
                // i.e. CurrentIndex is at least 2.
                if (CurrentIndex > 1)///Если перед свеже-текущим индексом есть еще минимум два изображения
                {
                    PrepareImage(CurrentIndex - 2, 0);///Добавляем предыдущее изображение
                }
            }
        }

        /// <summary>
        /// Mutable reference type; the animations copy its values when built, so later edits to a
        /// Location do not affect them.
        /// </summary>
        private class Location
        {
            public double left;
            public double top;
            public double width;
            public double height;

            public Location(double left, double top, double width, double height)
            {
                this.left = left;
                this.top = top;
                this.width = width;
                this.height = height;
            }
        }
    }
}
