// Business/Common/SystemClass is a namespace; the code everywhere writes SystemClass.RealTimeValue…, SystemClass.SystemSetting….
global using SystemClass = AutoWeighingSystem.Business.Common.SystemClass;
