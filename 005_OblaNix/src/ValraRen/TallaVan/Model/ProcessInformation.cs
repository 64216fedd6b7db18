/*
 * Pairs a process ID with an instance name, both held as strings.
 */
namespace ValraRen.TallaVan.Model
{
    /// <summary>
    /// 进程信息
    /// </summary>
    struct ProcessInformation
    {
        public string ProcessID;
        public string InstanceName;
    }
}
