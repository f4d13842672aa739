namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class LogAlarmArea : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(LogAlarmArea));
        
        string IMigrationMetadata.Id
        {
            get { return "202205031327026_LogAlarmArea"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
