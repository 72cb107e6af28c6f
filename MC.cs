/*
 * Static slots shared across the program for a manual path, a message box and its forms.
 */
using System.Windows.Forms;
using ControlesAt;

class MC
{
    public static string ManualPath = null;
    public static MessageBoxAT MessageBox = null;
    public static FormMaster MasterM = null;
    public static Administrador Visor1 = null;
    public static AcercadeMaster Acercade1 = null;
}
