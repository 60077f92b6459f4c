using System.Collections.ObjectModel;

namespace RenraVik.Data.Updater
{
    public class GlobalVariables
    {

        private static GlobalVariables instance;

        private GlobalVariables()
        {

        }

        public static GlobalVariables getInstance()
        {
            if (instance == null)
                instance = new GlobalVariables();
            return instance;
        }

        public ObservableCollection<UpdateInfo> UpdateInfoCollection = new ObservableCollection<UpdateInfo>();
    }
}
