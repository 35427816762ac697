using UnityEngine;
using System;

namespace GALSATIX
{
    public static class GALSATIXLogs
    {
        public static void InfoFormat(string format, params object[] param)
        {
#if DEVELOPMENT
		CAppLogPrint.InfoFormat(format, param);
#endif
        }

        public static void WarningFormat(string format, params object[] param)
        {
#if DEVELOPMENT
		CAppLogPrint.WarningFormat(format, param);
#endif
        }

        public static void Break()
        {
#if DEVELOPMENT
		CAppLogPrint.Break();
#endif
        }

        public static void ErrorFormat(string format, params object[] param)
        {
#if DEVELOPMENT
                CAppLogPrint.ErrorFormat(format, param);
#endif
        }

        public static void DrawLine(Vector3 startPos, Vector3 endPos, Color col)
        {
#if DEVELOPMENT
		Debug.DrawLine(startPos, endPos, col);
#endif
        }

        public static void DrawRay(Vector3 startPos, Vector3 dir, Color col)
        {
#if DEVELOPMENT
		Debug.DrawRay (startPos, dir, col);
#endif
        }

        public static void ThrowExceptionFormat(string format, params object[] param)
        {
            throw new Exception("[Exception]:" + string.Format(format, param));
        }
        public static void DrawGameObject(Vector3 pos, PrimitiveType type = PrimitiveType.Sphere, string name = "Sphere")
        {
#if DEVELOPMENT
				GameObject obj = GameObject.CreatePrimitive(type);
				obj.name = name;
				obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				obj.transform.position = pos;
#endif
        }

        /// <summary>
        /// Prints vector3.
        /// </summary>
        public static void PrintVector3(Vector3 v3)
        {
#if DEVELOPMENT
				CAppLogPrint.InfoFormat("X:{0}---Y:{1}---Z:{2}", v3.x, v3.y, v3.z);
#endif
        }
        public static void SkillLog(string format, params object[] param) {
#if DEVELOPMENT
				if (SkillManager.UseKHAOSProfile) {
					CAppLogPrint.InfoFormat(format, param);
				}
#endif
        }
    }
}
