namespace StringsResources {
    public partial class Strings {
        
        public static string commissionSum {
            get {
                return ResourceManager.GetString("commissionSum", resourceCulture);
            }
        }
        
        public static string commonTabTitle {
            get {
                return ResourceManager.GetString("commonTabTitle", resourceCulture);
            }
        }
        
        public static string deltaSum {
            get {
                return ResourceManager.GetString("deltaSum", resourceCulture);
            }
        }
        
        public static string deposit {
            get {
                return ResourceManager.GetString("deposit", resourceCulture);
            }
        }
        
        public static string depositSum {
            get {
                return ResourceManager.GetString("depositSum", resourceCulture);
            }
        }
        
        public static string dividend {
            get {
                return ResourceManager.GetString("dividend", resourceCulture);
            }
        }
        
        public static string fiboLevelsTabTitle {
            get {
                return ResourceManager.GetString("fiboLevelsTabTitle", resourceCulture);
            }
        }
        
        public static string order {
            get {
                return ResourceManager.GetString("order", resourceCulture);
            }
        }
        
        public static string parametersTabTitle {
            get {
                return ResourceManager.GetString("parametersTabTitle", resourceCulture);
            }
        }
    }
}
