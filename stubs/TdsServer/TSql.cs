// Stand-in for SQL Server for this project's tests and runs (a TDS front for PostgreSQL); not part of the product.
// TSql: splits a T-SQL batch into statements and rewrites the few T-SQL forms the project's SQL uses
// into PostgreSQL. Works on tokens, so string literals and comments are left alone.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace TdsServer
{
    enum K { Ws, Word, Num, Str, Ident, Var, Punct, Comment }

    readonly record struct Tok(K Kind, string Text);

    static class TSql
    {
        public const byte CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

        static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "all", "and", "any", "as", "asc", "case", "check", "column", "constraint", "create", "default", "desc",
            "distinct", "do", "else", "end", "except", "false", "for", "foreign", "from", "grant", "group", "having",
            "in", "into", "limit", "not", "null", "offset", "on", "or", "order", "primary", "references", "select",
            "table", "then", "to", "true", "union", "unique", "user", "using", "when", "where", "with"
        };

        /// <summary>Splits a batch at top-level ';', drops SET statements, and returns each statement
        /// rewritten for PostgreSQL with the DONE curCmd of its kind (0 when it is none of the four).</summary>
        public static List<(string Sql, byte Cmd)> Translate(string batch)
        {
            var result = new List<(string, byte)>();
            var toks = Tokenize(batch);
            int start = 0, depth = 0;
            for (int i = 0; i <= toks.Count; i++)
            {
                if (i < toks.Count)
                {
                    var t = toks[i];
                    if (t.Kind != K.Punct) continue;
                    if (t.Text == "(") depth++;
                    else if (t.Text == ")") depth--;
                    // Statements end only at a ';' outside parentheses or at the end of the batch.
                    // SQL Server needs no terminator between statements, so two statements written
                    // without one reach PostgreSQL here as a single statement.
                    if (t.Text != ";" || depth > 0) continue;
                }
                var stmt = toks.GetRange(start, i - start);
                start = i + 1;
                int first = NextSig(stmt, 0);
                if (first >= stmt.Count) continue;
                string kw = stmt[first].Kind == K.Word ? stmt[first].Text.ToLowerInvariant() : "";
                if (kw == "set") continue; // SET NOCOUNT / ANSI_* / ... are no-ops here
                byte cmd = kw switch
                {
                    "select" or "with" => CmdSelect, "insert" => CmdInsert,
                    "delete" => CmdDelete, "update" => CmdUpdate, _ => 0
                };
                result.Add((Render(stmt, 0, stmt.Count).Trim(), cmd));
            }
            return result;
        }

        public static List<Tok> Tokenize(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c))
                {
                    while (j < n && char.IsWhiteSpace(s[j])) j++;
                    list.Add(new Tok(K.Ws, s[i..j]));
                }
                else if (c == '-' && j < n && s[j] == '-')
                {
                    while (j < n && s[j] != '\n') j++;
                    list.Add(new Tok(K.Comment, s[i..j]));
                }
                else if (c == '/' && j < n && s[j] == '*')
                {
                    int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal);
                    j = e < 0 ? n : e + 2;
                    list.Add(new Tok(K.Comment, s[i..j]));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && j < n && s[j] == '\''))
                {
                    int b = c == '\'' ? i : j; // N'..' becomes '..'
                    j = b + 1;
                    while (j < n && !(s[j] == '\'' && (j + 1 >= n || s[j + 1] != '\''))) j += s[j] == '\'' ? 2 : 1;
                    j = Math.Min(j + 1, n);
                    list.Add(new Tok(K.Str, s[b..j]));
                }
                else if (c == '"')
                {
                    while (j < n && s[j] != '"') j++;
                    j = Math.Min(j + 1, n);
                    list.Add(new Tok(K.Ident, s[i..j]));
                }
                else if (c == '[')
                {
                    var sb = new StringBuilder();
                    while (j < n && !(s[j] == ']' && (j + 1 >= n || s[j + 1] != ']')))
                    {
                        sb.Append(s[j]);
                        j += s[j] == ']' ? 2 : 1;
                    }
                    j = Math.Min(j + 1, n);
                    string name = sb.ToString();
                    bool simple = Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$") && !Reserved.Contains(name);
                    list.Add(new Tok(K.Ident, simple ? name.ToLowerInvariant()
                        : "\"" + (Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$") ? name.ToLowerInvariant() : name).Replace("\"", "\"\"") + "\""));
                }
                else if (c == '@')
                {
                    while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '#' || s[j] == '$')) j++;
                    list.Add(new Tok(K.Var, s[i..j]));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$' || s[j] == '#')) j++;
                    list.Add(new Tok(K.Word, s[i..j]));
                }
                else if (char.IsDigit(c))
                {
                    while (j < n && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    list.Add(new Tok(K.Num, s[i..j]));
                }
                else list.Add(new Tok(K.Punct, c.ToString()));
                i = j;
            }
            return list;
        }

        static int NextSig(List<Tok> t, int i)
        {
            while (i < t.Count && (t[i].Kind == K.Ws || t[i].Kind == K.Comment)) i++;
            return i;
        }

        static bool Is(List<Tok> t, int i, K kind, string text) =>
            i < t.Count && t[i].Kind == kind && string.Equals(t[i].Text, text, StringComparison.OrdinalIgnoreCase);

        /// <summary>Index of the ')' matching the '(' at i (or end if unbalanced).</summary>
        static int Match(List<Tok> t, int i, int end)
        {
            int d = 0;
            for (int j = i; j < end; j++)
            {
                if (t[j].Kind != K.Punct) continue;
                if (t[j].Text == "(") d++;
                else if (t[j].Text == ")" && --d == 0) return j;
            }
            return end;
        }

        /// <summary>Renders tokens [i, end) of one parenthesis level, rewriting as it goes; a
        /// `select top N` at this level gets `limit N` at the end of the level.</summary>
        static string Render(List<Tok> t, int i, int end)
        {
            var sb = new StringBuilder();
            string limit = null;
            bool atStart = true;
            while (i < end)
            {
                var tok = t[i];
                int nx = NextSig(t, i + 1);
                string lw = tok.Kind == K.Word ? tok.Text.ToLowerInvariant() : null;
                bool call = nx < end && Is(t, nx, K.Punct, "(");
                if (tok.Kind == K.Punct && tok.Text == "(")
                {
                    int m = Match(t, i, end);
                    sb.Append('(').Append(Render(t, i + 1, m)).Append(m < end ? ")" : "");
                    i = m + 1;
                    continue;
                }
                if (tok.Kind == K.Var && tok.Text.Equals("@@identity", StringComparison.OrdinalIgnoreCase))
                {
                    sb.Append("CAST(lastval() AS numeric(38,0))");
                }
                else if (lw == "select")
                {
                    sb.Append(tok.Text);
                    int k = Is(t, nx, K.Word, "distinct") ? NextSig(t, nx + 1) : nx;
                    if (Is(t, k, K.Word, "top"))
                    {
                        if (k != nx) sb.Append(' ').Append(t[nx].Text);
                        int v = NextSig(t, k + 1);
                        if (Is(t, v, K.Punct, "("))
                        {
                            int m = Match(t, v, end);
                            limit = "(" + Render(t, v + 1, m) + ")";
                            i = m + 1;
                        }
                        else { limit = v < end ? t[v].Text : ""; i = v + 1; }
                        sb.Append(' ');
                        atStart = false;
                        continue;
                    }
                }
                else if (lw == "getdate" && call && Is(t, NextSig(t, nx + 1), K.Punct, ")"))
                {
                    sb.Append("localtimestamp(3)");
                    i = NextSig(t, nx + 1) + 1;
                    continue;
                }
                else if (lw == "scope_identity" && call && Is(t, NextSig(t, nx + 1), K.Punct, ")"))
                {
                    // the schema has no triggers, so the session's last sequence value is this scope's identity
                    sb.Append("CAST(lastval() AS numeric(38,0))");
                    i = NextSig(t, nx + 1) + 1;
                    continue;
                }
                else if (lw == "isnull" && call) sb.Append("coalesce");
                else if (lw == "count" && call)
                {
                    int m = Match(t, nx, end);
                    sb.Append("CAST(count(").Append(Render(t, nx + 1, m)).Append(") AS int)");
                    i = m + 1;
                    continue;
                }
                else if (lw == "datediff" && call)
                {
                    // datediff(d, a, b): whole days from a to b
                    int m = Match(t, nx, end);
                    var args = new List<string>();
                    int s = nx + 1, d = 0;
                    for (int j = nx + 1; j <= m; j++)
                    {
                        if (t[j].Kind != K.Punct) continue;
                        if (t[j].Text == "(") d++;
                        else if (t[j].Text == ")" && d > 0) { d--; continue; }
                        if ((t[j].Text == "," && d == 0) || j == m) { args.Add(Render(t, s, j)); s = j + 1; }
                    }
                    // Only the day datepart with exactly three arguments is rewritten, and
                    // anything else throws. SQL Server's DATEDIFF also accepts dateparts such as
                    // year, month, hour and minute.
                    if (args.Count != 3 || !Regex.IsMatch(args[0].Trim(), "^(d|dd|day)$", RegexOptions.IgnoreCase))
                        throw new NotSupportedException("only datediff(d, a, b) is supported");
                    sb.Append("(CAST(").Append(args[2]).Append(" AS date) - CAST(").Append(args[1]).Append(" AS date))");
                    i = m + 1;
                    continue;
                }
                else if (lw == "delete" && atStart && nx < end && !Is(t, nx, K.Word, "from"))
                {
                    sb.Append(tok.Text).Append(" from");
                }
                else sb.Append(tok.Text);
                if (tok.Kind != K.Ws && tok.Kind != K.Comment) atStart = false;
                i++;
            }
            if (limit != null) sb.Append("\nlimit ").Append(limit); // own line: the level may end in a -- comment
            return sb.ToString();
        }
    }
}
