namespace AutoWeighingSystem.Business.StationUI {
    /// <summary>
    /// 根据设备类型查询到的设备对应参数（数据对象属性）
    /// </summary>
    public class DeviceParam {
        /// <summary>
        /// 站点名称
        /// </summary>
        public string StationName {
            // Every member is a string. The signal members hold controller addresses as text, not
            // the signal values themselves.
            get; set;
        }
        /// <summary>
        /// 配方类型
        /// </summary>
        public string Formula_Type {
            get; set;
        }
        /// <summary>
        /// 下发信号
        /// </summary>
        public string DownloadSignal {
            // The download and upload groups mirror each other: a request signal, a handshake, a
            // value address and a completion signal.
            get; set;
        }
        /// <summary>
        /// 下发握手信号
        /// </summary>
        public string DownloadHandshake {
            get; set;
        }
        /// <summary>
        /// 下发值
        /// </summary>
        public string INDownLoad {
            // Spelling differs across members, DownloadSignal beside DownLoadComplete, INDownLoad
            // and INUpLoad; names are case sensitive wherever they are matched by text.
            get; set;
        }
        /// <summary>
        /// 下发完成信号
        /// </summary>
        public string DownLoadComplete {
            get; set;
        }
        /// <summary>
        /// 启动称量
        /// </summary>
        public string GetWeighing {
            get; set;
        }       
        /// <summary>
        /// 上传信号
        /// </summary>
        public string UploadSignal {
            get; set;
        }
        /// <summary>
        /// 上传握手信号
        /// </summary>
        public string UploadHandshake {
            get; set;
        }
        /// <summary>
        /// 实际值
        /// </summary>
        public string INUpLoad {
            get; set;
        }
        /// <summary>
        /// 上传完成信号
        /// </summary>
        public string UpLoadComplete {
            get; set;
        }
        /// <summary>
        /// 称量开始信号，液体称专用
        /// </summary>
        public string MeteringStart {
            get; set;
        }

        /// <summary>
        /// 开关阀信号写入监控值地址（PLC站秤前一刀阀开关）
        /// </summary>
        public string DischargeStart {
            get; set;
        }

        /// <summary>
        /// 中小料秤开门信号写入监控值地址（PLC站秤中小料秤开关闸门）
        /// </summary>
        public string MiddleDischargeStart {
            // MiddleDischargeStart, ScaleType, MiddleScaleValue and MiddleTolerance serve the
            // medium and small material scale only.
            get; set;
        }
        /// <summary>
        /// 中小料秤配方类型
        /// </summary>
        public string ScaleType {
            get; set;
        }
        /// <summary>
        /// 中小料秤称量结果
        /// </summary>
        public string MiddleScaleValue {
            get; set;
        }
        /// <summary>
        /// 中小料秤公差
        /// </summary>
        public string MiddleTolerance {
            get; set;
        }
        /// <summary>
        /// 称量完成
        /// </summary>
        public string MeteringFlag {
            get; set;
        }
        /// <summary>
        /// 放料完成
        /// </summary>
        public string DischargeFlag {
            get; set;
        }

        /// <summary>
        /// 激光测位信号
        /// </summary>
        public string Laser {
            get; set;
        }
        /// <summary>
        /// 输料完成信号
        /// </summary>
        public string DeliverLaser {
            get; set;
        }

        /// <summary>
        /// 胶料控制PC扫描二维码信号
        /// </summary>
        public string RubberScanBarcodeFlag {
            // The rubber barcode flag and the request address work as a pair for the rubber
            // station scan.
            get; set;
        }
        /// <summary>
        /// 胶料控制PC请求二维码条码信号
        /// </summary>
        public string RubberScanBarcodeStart {
            get; set;
        }
    }
}
