using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Painter
{
    public class ImageSource
    {
        private string path;
        /// <summary>
        /// Имена (пути) файлов изображений
        /// </summary>
        private List<string> files = new List<string>();

        /// <summary>
        /// Количество файлов в коллекции
        /// </summary>
        public int Count { get { return files.Count; } }

        /// <summary>
        /// Путь к базовой папке
        /// </summary>
        public string Path
        {
            get { return path; }
            set
            {
                if (string.IsNullOrEmpty(value))///Если строка пуста
                    throw new ArgumentException("path");///Вернуть исключения
                // Setting the same path again does not rescan the folder, so files added since the
                // last scan are not picked up.
                if (path != value)///если пути не равны
                {
                    path = value;///изменить путь источника
                    OnPathChanged(EventArgs.Empty);///Расчитать новые списки
                }
            }
        }

        /// <summary>
        /// Возвращает изображение по индексу
        /// </summary>
        /// <param name="index">Индекс, по которому возвращается изображение</param>
        /// <returns>Изображение, полученное из файла</returns>
        public Image this[int index]
        {
            get///Метод-акссесор
            {
                // Each access creates a new Image and BitmapImage from the file; callers receive a
                // fresh element every time and nothing is cached.
                if (index < 0 || index > Count - 1)///Если индекс отрицательный, превышающий количество хранимых изображений
                    throw new ArgumentOutOfRangeException("index");///Вернуть исключения
                Image image = new Image();
                BitmapImage temp = new BitmapImage();
                temp.BeginInit();///Начать инициализацию битмапа
                // UriKind.Absolute relies on the paths returned by Directory.GetFiles being
                // rooted, which holds because OnPathChanged scans the full path of Path.
                temp.UriSource = new Uri(files[index], UriKind.Absolute);///Указываем источник, с которого будет браться битмап
                temp.EndInit();///Завершить инициализацию
                image.Stretch = Stretch.Uniform;///Растянуть изображение с сохранением пропорций
                image.Source = temp;///Добавляем битмап в control Image()
                return image;///Возвращаем указатель на полученое изображение
            }
        }

        /// <summary>
        /// Обработка события изменения пути
        /// </summary>
        /// <param name="e">Агрументы, пришедшие вместе с событием</param>
        private void OnPathChanged(System.EventArgs e)
        {
            if (Directory.Exists(path))///Если указанная директория существует
            {
                // Recursive search with the "*.jpg" pattern; the ordering is ordinal-by-default
                // string order on the full path, so pictures group by subfolder first. A relative
                // Path is made full first, so the indexer gets rooted paths.
                files = Directory.GetFiles(System.IO.Path.GetFullPath(path), "*.jpg", SearchOption.AllDirectories)///Получить полных путей файлов во всех дочерних папках 
                                 .OrderBy(file => file)///Отсортировать
                                 .ToList();///Вернуть список
            }
            else
            {
                // A missing directory gives an empty collection rather than an exception, so Count
                // is 0 and indexing always throws.
                files = new List<string>();///возвращаем пустой список
            }
        }
    }
}
