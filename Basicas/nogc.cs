/*
 * Helpers that edit null-terminated strings in place through raw pointers, so every buffer passed
 * in must be writable. pointat finds where a short extension starts, and extension and extension4
 * overwrite from that point. The b16 routines convert between a ushort and a string of '0'/'1'
 * digits written least significant bit first. split_cmdline cuts a command line into argument
 * pointers that point into its own buffer, and unscape and unscape_stop strip backslash escapes.
 */
using System;

namespace Basicas
{
  public unsafe class _nogcVarios
  {
    /// <summary>
    /// Returns the last '.' when at most three characters follow it, otherwise the terminator. For
    /// example, "a.txt" gives the dot (end minus dot is 4), while "a.html" or a name with no dot
    /// gives the end.
    /// </summary>
    public static char* pointat(char* fichero)
    {
      char* f = fichero;
      
      while (*f != 0)
      {
        f++;
      }
      
      char* i = f;
      
      while (*f != '.')
      {
        if (f == fichero)
        {
          return i;
        }
        f--;
      }
      
      if (i - f > 4)
      {
        f = i;
      }
      
      return f;
    }
    
    /// <summary>
    /// Writes five chars from the pointat position, so when there was no short extension the buffer
    /// needs that much room past its old end.
    /// </summary>
    public static void extension(IntPtr _fichero, char x1, char x2, char x3)
    {
      char* f = pointat((char*)_fichero.ToPointer());
      *f = '.';
      f++;
      *f = x1;
      f++;
      *f = x2;
      f++;
      *f = x3;
      f++;
      *f = '\x0';
    }
    
    public static void extension4(IntPtr _fichero, char x1, char x2, char x3, char x4)
    {
      char* f = pointat((char*)_fichero.ToPointer());
      *f = '.';
      f++;
      *f = x1;
      f++;
      *f = x2;
      f++;
      *f = x3;
      f++;
      *f = x4;
      f++;
      *f = '\x0';
    }
    
    /// <summary>
    /// The first char is bit 0, and any char other than '0' sets its bit. At most 16 chars are
    /// read, so "101" gives 5 and an empty string gives 0.
    /// </summary>
    public static ushort str_b16_rev(byte* cifras)
    {
      byte kcif;
      byte ch;
      ushort w;
      ushort r;
      
      r = 0;
      
      kcif = 0;
      w = 1;
      ch = *cifras;
      
      if (ch != 0)
      {
        while (kcif < 16)
        {
          if (ch != '0')
          {
            r |= w;
          }
          kcif++;
          cifras += 1;
          w <<= 1;
          ch = *cifras;
          if (ch == 0)
          {
            break;
          }
        }
      }
      
      return r;
    }
    
    public static ushort str_b16_mask(byte* cifras, ushort @default)
    {
      byte ch;
      ushort w;
      ushort i;
      
      i = 0;
      
      w = 1;
      ch = *cifras;
      
      byte kcif = 0;
      
      if (ch != 0)
      {
        while (kcif < 16)
        {
          if (ch == '-')
          {
            i |= (ushort)(w & @default);
          }
          else if (ch != '0')
          {
            i |= w;
          }
          kcif++;
          cifras += 1;
          w <<= 1;
          ch = *cifras;
          if (ch == 0)
          {
            break;
          }
        }
      }
      
      // At this point w is the first bit past the input, so -w & @default keeps every higher bit
      // of @default. For example, "1-0" with 0xFFFF gives 0xFFFB. After 16 chars w has shifted to
      // 0, and no bits are taken.
      return (ushort)(-w & @default | i);
    }
    
    /// <summary>
    /// At least one digit is written, so 6 gives "011" and 0 gives "0".
    /// </summary>
    public static void b16_str_rev(ushort n, byte* cifras)
    {
      do
      {
        byte t;
        t = (byte)((n & 1) + '0');
        *cifras = t;
        cifras += 1;
        n >>= 1;
      } while (n != 0);
      *cifras = 0;
    }
    
    public static void b16_str_kcifras(ushort n, byte* cifras, byte kcifras)
    {
      byte t;
      
      // Maps the count into the range 1..16, so 0 becomes 16 and 17 becomes 1.
      kcifras = (byte)(((kcifras - 1) & 15) + 1);
      
      if (kcifras != 0)
      {
        do
        {
          kcifras--;
          t = (byte)((n & 1) + '0');
          *cifras = t;
          cifras += 1;
          n >>= 1;
        } while (kcifras != 0);
      }
      
      *cifras = 0;
    }
    
    /// <summary>
    /// Writes '-' where the mask bit is clear, up to the mask's highest set bit. For example, n=5
    /// with mask=5 gives "1-1", and a zero mask still writes one '-'.
    /// </summary>
    public static void b16_str_mask(ushort n, byte* cifras, ushort mask)
    {
      byte t;
      
      do
      {
        if ((mask & 1) == 0)
        {
          t = (byte)'-';
        }
        else
        {
          t = (byte)((n & 1) + '0');
        }
        
        *cifras = t;
        mask >>= 1;
        n >>= 1;
        cifras += 1;
      } while (mask != 0);
      *cifras = 0;
    }
    
    /// <summary>
    /// The first pass counts arguments, and the second records pointers and writes terminators into
    /// cmdline. The returned array has m+1 slots, with a null pointer in the last one.
    /// </summary>
    public static char** split_cmdline(char* cmdline)
    {
      char** argv;
      char** result;
      char* op, ip, prev;
      ushort c, cnext;
      uint m = 0;
      uint count;
      ip = cmdline;
      
      while (true)
      {
        c = *ip;
        if (c == ' ' || c == '\t' || c == '\n')
        {
          ip++;
          continue;
        }
        
        if (c == 0)
        {
          break;
        }
        
        m++;
        
        if (c == '\"')
        {
          // A closing quote that follows a backslash is escaped, so the argument continues.
          do
          {
            ip++;
            cnext = *ip;
            while (cnext != '\"' && cnext != 0)
            {
              ip++;
              cnext = *ip;
            }
          } while (*(ip - 1) == '\\' && *ip == '\"');
          
          if (*ip != 0)
          {
            ip++;
          }
        }
        else
        {
          while (*ip != ' ')
          {
            c = *ip;
            if (c == '\t' || c == '\n' || c == '\"' || c == 0)
            {
              break;
            }
            
            if (c == '\\')
            {
              // A trailing backslash is nulled so that the second pass, which skips two chars per
              // backslash, cannot step over the terminator.
              if (*(ip + 1) == 0)
              {
                *ip = '\x0';
              }
              else
              {
                ip += 2;
              }
            }
            else
            {
              ip++;
            }
          }
        }
      }
      
      count = m + 1;
      
      // Saturates at uint.MaxValue instead of wrapping on overflow.
      argv = (char**)Module1.reserva_nogc(count <= uint.MaxValue / sizeof(char*) ? count * (uint)sizeof(char*) : uint.MaxValue);
      result = argv;
      
      ip = cmdline;
      
      while (true)
      {
        c = *ip;
        if (c == ' ' || c == '\t' || c == '\n')
        {
          ip++;
          continue;
        }
        
        if (c == 0)
        {
          break;
        }
        
        // Nulling the opening quote also terminates an unquoted token that ran straight into it.
        if (c == '\"')
        {
          *ip = '\x0';
          ip++;
          *argv = ip;
          argv++;
          
          c = *ip;
          while (c != '\"' && c != 0)
          {
            ip++;
            c = *ip;
          }
          
          op = ip;
          prev = ip - 1;
          // For an escaped quote, the backslash becomes '"' and the following text shifts one char
          // left through op.
          if (*prev == '\\')
          {
            c = *ip;
            while (c == '\"')
            {
              *prev = '\"';
              ip++;
              c = *ip;
              while (c != '\"' && c != 0)
              {
                *op = (char)c;
                op++;
                ip++;
                c = *ip;
              }
              
              prev = op - 1;
              if (*prev != '\\')
              {
                break;
              }
            }
          }
          
          if (*ip != 0 && *(op - 1) == ' ')
          {
            *(op - 1) = '\x0';
          }
          else
          {
            *op = '\x0';
          }
          
          if (c != 0)
          {
            ip++;
          }
        }
        else
        {
          *argv = ip;
          argv++;
          
          while (*ip != ' ')
          {
            c = *ip;
            if (c == '\t' || c == '\n' || c == '\"' || c == 0)
            {
              break;
            }
            
            if (c == '\\')
            {
              ip++;
            }
            ip++;
          }
          
          c = *ip;
          // A following quote is left in place for the next iteration to null.
          if (c != 0 && c != '\"')
          {
            *ip = '\x0';
            ip++;
          }
        }
      }
      
      *argv = null;
      
      return result;
    }
    
    /// <summary>
    /// Drops each escaping backslash and keeps the char after it, so a doubled backslash becomes
    /// one.
    /// </summary>
    public static void unscape(char* s)
    {
      char* d = s;
      
      if (*s != 0)
      {
        do
        {
          if (*d == '\\')
          {
            d++;
          }
          *s = *d;
          s++;
          d++;
        } while (*(s - 1) != 0 && *d != 0);
      }
      *s = '\x0';
    }
    
    /// <summary>
    /// Stops only after copying a terminator, which also covers a trailing backslash.
    /// </summary>
    public static void unscape_stop(char* s)
    {
      char* d = s;
      
      while (true)
      {
        if (*d == '\\')
        {
          d++;
        }
        *s = *d;
        
        if (*d == 0)
        {
          break;
        }
        d++;
        s++;
      }
    }
    
  }
}
