#!/usr/bin/python3
# Stand-in for Microsoft SQL Server's network side: listens on 127.0.0.1:5432 for psqlodbc (the
# ODBC driver registered as "SQL Server"), speaks PostgreSQL's wire protocol and relays to the
# PostgreSQL that start.sh runs, translating each T-SQL batch the program sends into PostgreSQL
# (names folded to lower case, strings case-insensitive through citext, T-SQL statement forms
# rewritten, procedures and triggers made PL/pgSQL). Statements psqlodbc itself sends pass as
# they are. Run by start.sh with Debian's python3.
import os, re, socket, struct, subprocess, sys, threading, queue

DIR = os.environ.get('PBC_SQLSERVER_DATA', '/tmp/pbc-sqlserver')
PSQL = ['/usr/lib/postgresql/15/bin/psql', '-h', DIR, '-p', '5433', '-U', 'postgres', '-tAq', '-d']
TRACE = os.environ.get('PBC_SQLSERVER_TRACE')

# ---------------------------------------------------------------- T-SQL to PostgreSQL
TOKEN = re.compile(r"""(?P<ws>\s+|--[^\n]*|/\*.*?\*/)|(?P<str>[Nn]?'(?:[^']|'')*')|(?P<br>\[[^\]]*\])
 |(?P<dq>"[^"]*")|(?P<num>\d+(?:\.\d+)?)|(?P<param>\$\d+)|(?P<var>@@?\w+)|(?P<word>[^\W\d]\w*)
 |(?P<op>::|<>|!=|<=|>=|\|\||.)""", re.S | re.X)
STARTERS = {'SELECT', 'INSERT', 'UPDATE', 'DELETE', 'CREATE', 'DROP', 'DECLARE', 'SET', 'IF', 'ELSE', 'BEGIN', 'END'}
KEYWORDS = STARTERS | {'FROM', 'WHERE', 'AND', 'OR', 'ON', 'BY', 'VALUES', 'INTO', 'TABLE', 'NOT', 'NULL', 'IS',
                       'IN', 'LIKE', 'THEN', 'WHEN', 'CASE', 'DISTINCT', 'DEFAULT', 'JOIN', 'GROUP', 'ORDER',
                       'HAVING', 'UNION', 'ALL', 'EXISTS', 'PRIMARY', 'KEY', 'TOP', 'INNER', 'LEFT', 'OUTER',
                       'RIGHT', 'FULL', 'CROSS', 'AS', 'LIMIT'}
TYPES = {'int': 'int', 'tinyint': 'tinyint', 'smallint': 'smallint', 'bigint': 'bigint', 'bit': 'smallint',
         'datetime': 'timestamp(3)', 'char': 'citext', 'nchar': 'citext', 'varchar': 'citext', 'nvarchar': 'citext',
         'text': 'citext', 'decimal': 'numeric', 'numeric': 'numeric'}


def tokenize(sql):
    return [[m.lastgroup, m.group()] for m in TOKEN.finditer(sql) if m.lastgroup != 'ws']


def up(t):
    return t[1].upper() if t[0] in ('word', 'op') else ''


def ident(t):
    return t[0] in ('word', 'br', 'dq') and up(t) not in KEYWORDS


def close(toks, i):
    """index of the ')' matching the '(' at i"""
    d = 0
    for j in range(i, len(toks)):
        d += {'(': 1, ')': -1}.get(toks[j][1], 0) if toks[j][0] == 'op' else 0
        if d == 0:
            return j
    return len(toks) - 1


def find0(toks, words, i=0, j=None):
    """first index >= i of a keyword in words at parenthesis depth 0"""
    d = 0
    for k in range(i, len(toks) if j is None else j):
        t = toks[k]
        if t[0] == 'op' and t[1] in '()':
            d += 1 if t[1] == '(' else -1
        elif d == 0 and up(t) in words:
            return k
    return -1


def stmt_end(toks, i, first):
    """end of the simple statement that starts at i (T-SQL runs statements together)"""
    d = case = 0
    seen = set()
    for j in range(i + 1, len(toks)):
        t, u, p = toks[j], up(toks[j]), up(toks[j - 1])
        if t[1] in '()' and t[0] == 'op':
            d += 1 if t[1] == '(' else -1
        if d or t[0] not in ('word', 'op'):
            continue
        if u == ';':
            return j
        if u == 'CASE':
            case += 1
        elif u == 'END' and case:
            case -= 1
        elif u in STARTERS and not (u == 'ELSE' and case):
            if u == 'SELECT' and (p in ('UNION', 'ALL', 'EXCEPT', 'INTERSECT') or first == 'INSERT' and not seen & {'VALUES', 'SELECT'}):
                pass
            elif u == 'SET' and first == 'UPDATE' and 'SET' not in seen:
                pass
            else:
                return j
        seen.add(u)
    return len(toks)


def parse(toks, i=0, block=False):
    """statements: ('sql', toks) | ('if', cond, then, else) | ('block', list) | ('routine', toks)"""
    out = []
    while i < len(toks):
        u = up(toks[i])
        if u == ';':
            i += 1
        elif block and u in ('END', 'ELSE'):
            break
        else:
            s, i = parse1(toks, i)
            out.append(s)
    return out, i


def parse1(toks, i):
    u = up(toks[i])
    if u == 'IF':
        j = stmt_end(toks, i, u)
        s, k = parse1(toks, j)
        e = None
        while k < len(toks) and up(toks[k]) == ';':
            k += 1
        if k < len(toks) and up(toks[k]) == 'ELSE':
            e, k = parse1(toks, k + 1)
        return ('if', toks[i + 1:j], s, e), k
    if u == 'BEGIN' and not (i + 1 < len(toks) and up(toks[i + 1]) in ('TRAN', 'TRANSACTION')):
        body, j = parse(toks, i + 1, True)
        return ('block', body), j + 1
    if u == 'CREATE' and up(toks[i + 1]) in ('PROCEDURE', 'PROC', 'TRIGGER'):
        return ('routine', toks[i:]), len(toks)
    j = stmt_end(toks, i, u)
    return ('sql', toks[i:j]), j


def map_type(toks, i):
    """T-SQL type at toks[i] (with its size) -> (PostgreSQL tokens, next index)"""
    pg = TYPES[toks[i][1].strip('[]').lower()]
    j = i + 1
    if j < len(toks) and toks[j][1] == '(':
        k = close(toks, j)
        if pg in ('numeric',):
            pg += ''.join(t[1] for t in toks[j:k + 1])
        j = k + 1
    return [['word', pg]], j


def realname(target, rest):
    """(table, name to use for it in rest) when the T-SQL target is a table or an alias of rest"""
    name = target[-1][1].strip('[]"').lower()
    for k in range(len(rest)):
        if rest[k][0] != 'op' and rest[k][1].strip('[]"').lower() == name and (k + 1 == len(rest) or rest[k + 1][1] != '.'):
            p = rest[k - 2] if k > 1 and up(rest[k - 1]) == 'AS' else rest[k - 1] if k else ['op', '']
            if ident(p):  # rest names it as an alias
                return [p], target[-1]
            a = rest[k + 2] if k + 2 < len(rest) and up(rest[k + 1]) == 'AS' else rest[k + 1] if k + 1 < len(rest) else ['op', '']
            return target, a if ident(a) else target[-1]
    return target, None


def structure(toks):
    """statement-level rewrites on one statement's tokens"""
    u = up(toks[0]) if toks else ''
    while True:  # TOP n -> LIMIT n at the end of that SELECT
        i = next((k for k, t in enumerate(toks) if up(t) == 'TOP'), -1)
        if i < 0:
            break
        n = toks[i + 1:i + 2] if toks[i + 1][1] != '(' else toks[i + 2:i + 3]
        del toks[i:i + (2 if toks[i + 1][1] != '(' else 4)]
        d, e = 0, len(toks)
        for k in range(i, len(toks)):
            d += {'(': 1, ')': -1}.get(toks[k][1], 0) if toks[k][0] == 'op' else 0
            if d < 0:
                e = k
                break
        toks[e:e] = [['word', 'LIMIT']] + n
    if u == 'INSERT' and up(toks[1]) != 'INTO':
        toks.insert(1, ['word', 'INTO'])
    if u == 'SELECT' and len(toks) > 2 and ident(toks[1]) and toks[2][1] == '=':  # SELECT alias = expr
        e = find0(toks, {',', 'FROM'}, 3)
        e = len(toks) if e < 0 else e
        toks[e:e] = [['word', 'AS'], toks[1]]
        del toks[1:3]
    if u in ('DELETE', 'UPDATE'):
        t0 = 2 if u == 'DELETE' and up(toks[1]) == 'FROM' else 1
        s = find0(toks, {'SET', 'FROM', 'WHERE'}, t0) if u == 'UPDATE' else len(toks)
        f = find0(toks, {'FROM'}, t0 if u == 'DELETE' else s)
        if u == 'UPDATE':  # SET T.col = ... -> SET col = ...
            k = s + 1
            while 0 < k < (f if f > 0 else len(toks)):
                if toks[k + 1][1] == '.' and toks[k + 3][1] == '=':
                    del toks[k:k + 2]
                    f -= 2 if f > 0 else 0
                k = find0(toks, {','}, k, f if f > 0 else None) + 1
        if f > 0:  # T-SQL's second FROM: the target is one of its tables
            end = find0(toks, {'WHERE'}, t0)
            target = toks[t0:(end if end > 0 else len(toks)) if u == 'DELETE' else s]
            if u == 'DELETE' and f < (end if end > 0 else len(toks)):
                target = toks[t0:f]
            rest = toks[f + 1:]
            table, ref = realname(target, rest)
            if ref is None and u == 'UPDATE':  # PostgreSQL's UPDATE ... FROM means the same then
                return toks
            ref = ref or target[-1]
            sub = [['word', 'SELECT'], ref, ['op', '.'], ['word', 'ctid'], ['word', 'FROM']] + rest
            if u == 'DELETE':
                toks[:] = [['word', 'DELETE'], ['word', 'FROM']] + table + [['word', 'WHERE'], ['word', 'ctid'], ['word', 'IN'], ['op', '(']] + sub + [['op', ')']]
            else:  # values that name no column stay, the others come from the matching row of the FROM
                sets, cols, items, k = [], [], [], s + 1
                while k < f:
                    e = find0(toks, {','}, k, f)
                    e = f if e < 0 else e
                    v = toks[k + 2:e]
                    if any(ident(x) and not (j + 1 < len(v) and v[j + 1][1] == '(') for j, x in enumerate(v)):
                        cols += [['op', ',']] + toks[k:k + 1]
                        items += [['op', ',']] + v + [['word', 'AS v%d__' % (len(cols) // 2)]]
                    else:
                        sets += [['op', ',']] + toks[k:e]
                    k = e + 1
                if cols:
                    vals = ','.join('s__.v%d__' % (n + 1) for n in range(len(cols) // 2))
                    sets += ([['op', ','], ['op', '(']] + cols[1:] + [['op', ')'], ['op', '='], ['op', '('], ['word', 'SELECT ' + vals + ' FROM'], ['op', '('],
                             ['word', 'SELECT'], ref, ['op', '.'], ['word', 'ctid AS c__']] + items + [['word', 'FROM']] + rest +
                             [['op', ')'], ['word', 's__ WHERE s__.c__ ='], table[-1], ['op', '.'], ['word', 'ctid LIMIT 1'], ['op', ')']])
                toks[:] = [['word', 'UPDATE']] + table + [['word', 'SET']] + sets[1:] + [['word', 'WHERE ctid IN'], ['op', '(']] + sub + [['op', ')']]
        elif u == 'DELETE' and t0 == 1:
            toks.insert(1, ['word', 'FROM'])
    return toks


def render(toks, create=False):
    """token-level rewrites and the PostgreSQL text"""
    out, i = [], 0
    while i < len(toks):
        k, t = toks[i]
        u, prev = up(toks[i]), toks[i - 1] if i else ['op', '']
        if k == 'str':
            t = t[1:] if t[0] in 'Nn' else t
        elif k == 'br' or k == 'dq':
            name = t[1:-1].lower()
            if name in TYPES and (ident(prev) or prev[0] == 'var' or up(prev) == 'AS'):
                r, i = map_type(toks, i)
                out += [x[1] for x in r]
                continue
            t = '"%s"' % name.replace('"', '""')
        elif k == 'var':
            t = '"%s"' % t.lower()
        elif k == 'word':
            if t.lower() in TYPES and (ident(prev) or prev[0] == 'var' or up(prev) == 'AS'):
                r, i = map_type(toks, i)
                out += [x[1] for x in r]
                continue
            if u == 'COLLATE':  # a case-sensitive collation: compare as text
                i += 2
                out.append('::text COLLATE "C"' if '_CS' in toks[i - 1][1].upper() else '::citext')
                continue
            if u in ('DATEADD', 'DATEDIFF') and toks[i + 2][0] == 'word':
                toks[i + 2] = ['str', "'%s'" % toks[i + 2][1].lower()]
            if u == 'CONVERT' and toks[i + 1][1] == '(':
                e = close(toks, i + 1)
                c1 = find0(toks, {','}, i + 2, e)
                c2 = find0(toks, {','}, c1 + 1, e)
                ty = toks[i + 2:c1]
                if c2 > 0:
                    n = [x[1] for x in ty[2:3]] if len(ty) > 2 else []
                    new = [['word', 'convert_style'], ['op', '('], ['op', '(']] + toks[c1 + 1:c2] + [['op', ')'], ['op', '::'], ['word', 'timestamp'], ['op', ',']] + toks[c2 + 1:e] + [['op', ')']]
                    new = [['word', 'left'], ['op', '(']] + new + [['op', ','], ['num', n[0]], ['op', ')']] if n else new
                else:
                    new = [['word', 'CAST'], ['op', '(']] + toks[c1 + 1:e] + [['word', 'AS']] + ty + [['op', ')']]
                toks[i:e + 1] = new
                continue
            if create and u == 'IDENTITY':
                out.append('GENERATED BY DEFAULT AS IDENTITY')
                if i + 1 < len(toks) and toks[i + 1][1] == '(':
                    e = close(toks, i + 1)
                    out.append('(START WITH %s INCREMENT BY %s)' % (toks[i + 2][1], toks[e - 1][1]))
                    i = e
                i += 1
                continue
        out.append(t)
        i += 1
    s = ''
    for t in out:
        s += t if (not s or s[-1] in '.(' or t in ('.', ')', ',') or t.startswith('::') or t == '(' and s[-1].isalnum()) else ' ' + t
    return s


def statement(toks):
    """one simple T-SQL statement -> PostgreSQL text"""
    u = up(toks[0])
    if u == 'DROP' and up(toks[1]) in ('PROCEDURE', 'PROC', 'TRIGGER'):
        return 'DROP FUNCTION IF EXISTS %s CASCADE' % render(toks[2:])
    return render(structure(toks), create=u == 'CREATE')


# ---------------------------------------------------------------- procedures and triggers
def pl(stmts, decls, ind='  '):
    out = []
    for s in stmts:
        if s[0] == 'block':
            out += pl(s[1], decls, ind)
        elif s[0] == 'if':
            out.append(ind + 'IF %s THEN' % render(s[1]))
            out += pl([s[2]], decls, ind + '  ')
            if s[3]:
                out += [ind + 'ELSE'] + pl([s[3]], decls, ind + '  ')
            out.append(ind + 'END IF;')
        else:
            t = s[1]
            u = up(t[0])
            if u == 'DECLARE':
                k = 1
                while k < len(t):
                    e = find0(t, {','}, k)
                    e = len(t) if e < 0 else e
                    eq = find0(t, {'='}, k, e)
                    decls.append('%s%s;' % (render([x for x in t[k:eq if eq > 0 else e] if up(x) != 'AS'], True),
                                               ' := ' + render(t[eq + 1:e]) if eq > 0 else ''))
                    k = e + 1
            elif u == 'SET' and t[1][0] == 'var':
                out.append(ind + '%s := %s;' % (render(t[1:2]), render(t[3:])))
            else:
                out.append(ind + statement(t) + ';')
    return out


def routine(toks):
    """CREATE PROCEDURE / CREATE TRIGGER in T-SQL -> PL/pgSQL"""
    a = find0(toks, {'AS'})
    body, _ = parse(toks[a + 1:])
    decls = []
    code = '\n'.join(pl(body, decls))
    name = render(toks[2:3])
    if up(toks[1]) == 'TRIGGER':  # statement-level, transition table "inserted", not re-fired by itself
        on = find0(toks, {'ON'})
        f = find0(toks, {'FOR', 'AFTER'})
        table = render(toks[on + 1:f])
        sql = ('CREATE OR REPLACE FUNCTION %s() RETURNS trigger LANGUAGE plpgsql AS $tsql$\nDECLARE\n%s\nBEGIN\n'
               '  IF pg_trigger_depth() > 1 THEN RETURN NULL; END IF;\n%s\n  RETURN NULL;\nEND $tsql$;\n') % (name, '\n'.join(decls), code)
        for ev in (up(t) for t in toks[f + 1:a] if up(t) in ('INSERT', 'UPDATE', 'DELETE')):
            tr = '"%s_%s"' % (name.strip('"').lower(), ev.lower())
            ref = {'INSERT': 'NEW TABLE AS inserted', 'UPDATE': 'NEW TABLE AS inserted OLD TABLE AS deleted', 'DELETE': 'OLD TABLE AS deleted'}[ev]
            sql += 'CREATE TRIGGER %s AFTER %s ON %s REFERENCING %s FOR EACH STATEMENT EXECUTE FUNCTION %s();\n' % (tr, ev, table, ref, name)
        return sql
    params, k = [], 3
    while k < a:
        if toks[k][0] == 'var':
            e = find0(toks, {',', 'AS'}, k)
            params.append(render([x for x in toks[k:e] if up(x) != 'AS'], True))
            k = e
        k += 1
    return ('CREATE OR REPLACE FUNCTION %s(%s) RETURNS void LANGUAGE plpgsql AS $tsql$\nDECLARE\n%s\nBEGIN\n%s\nEND $tsql$'
            % (name, ', '.join(params), '\n'.join(decls), code))


# ---------------------------------------------------------------- wire protocol
NATIVE = re.compile(r'^\s*(((RELEASE|SAVEPOINT|ROLLBACK TO) _EXEC_SVP_\w+|BEGIN);\s*)*', re.I)
PASS = re.compile(r'^\s*(BEGIN|COMMIT|ROLLBACK|END|SAVEPOINT|RELEASE|SHOW|SET\s+\w+\s*(=|TO)\s|select\s+version\(\))|\bpg_(catalog|type|class|namespace|attribute|proc)\b', re.I)


def recvn(s, n):
    b = b''
    while len(b) < n:
        c = s.recv(n - len(b))
        if not c:
            raise EOFError
        b += c
    return b


def read_msg(s):
    t = recvn(s, 1)
    n = struct.unpack('!I', recvn(s, 4))[0]
    return t, recvn(s, n - 4)


def msg(t, body):
    return t + struct.pack('!I', len(body) + 4) + body


TINY = {}


def psql(db, sql):
    return subprocess.run(PSQL + [db, '-c', sql], capture_output=True, text=True).stdout.strip()


class Session:
    def __init__(self, client):
        self.c, self.capture, self.lock = client, None, threading.Lock()
        self.citext = None

    def run(self):
        while True:
            n = struct.unpack('!I', recvn(self.c, 4))[0]
            body = recvn(self.c, n - 4)
            if body[:4] in (b'\x04\xd2\x16\x2f', b'\x04\xd2\x16\x30'):  # SSL / GSS request: no
                self.c.sendall(b'N')
                continue
            break
        kv = body[4:].split(b'\0')
        params = dict(zip(kv[0::2], kv[1::2]))
        db = params.get(b'database', params.get(b'user', b'')).decode().lower()
        params[b'database'] = db.encode()
        self.db = db
        if db and psql('postgres', "SELECT 1 FROM pg_database WHERE datname = '%s'" % db.replace("'", "''")) != '1':
            psql('postgres', 'CREATE DATABASE "%s"' % db.replace('"', '""'))  # what the stand-in's admin would have made
        self.s = socket.socket(socket.AF_UNIX)
        self.s.connect(DIR + '/.s.PGSQL.5433')
        start = body[:4] + b''.join(k + b'\0' + v + b'\0' for k, v in params.items() if k) + b'\0'
        self.s.sendall(struct.pack('!I', len(start) + 4) + start)
        threading.Thread(target=self.from_server, daemon=True).start()
        while True:
            t, b = read_msg(self.c)
            if t == b'Q':
                self.query(b[:-1].decode())
            elif t == b'P':
                name, rest = b.split(b'\0', 1)
                q, rest = rest.split(b'\0', 1)
                self.s.sendall(msg(t, name + b'\0' + self.translate(q.decode()).encode() + b'\0' + rest))
            else:
                self.s.sendall(msg(t, b))
                if t == b'X':
                    return

    def from_server(self):
        try:
            while True:
                t, b = read_msg(self.s)
                with self.lock:
                    if self.capture is not None:
                        self.capture.put((t, b))
                        continue
                if t == b'T':
                    b = self.describe(b)
                self.c.sendall(msg(t, b))
        except (EOFError, OSError):
            self.c.close()

    def describe(self, b):
        """RowDescription: computed bigints (COUNT, SUM of int) as int like T-SQL; citext as varchar"""
        n, out, p = struct.unpack('!H', b[:2])[0], [b[:2]], 2
        for _ in range(n):
            e = b.index(b'\0', p) + 1
            table, col, oid, size, mod, fmt = struct.unpack('!IHIhiH', b[e:e + 18])
            if oid == 20 and table == 0:
                oid, size = 23, 4
            if table and col in self.tinyints(table):  # odbc.c reports "char" as tinyint
                oid, size = 18, 1
            if oid == self.citext:
                oid = 1043
            out.append(b[p:e] + struct.pack('!IHIhiH', table, col, oid, size, mod, fmt))
            p = e + 18
        return b''.join(out)

    def tinyints(self, table):
        """column numbers of the tinyint columns of a table"""
        key = (self.db, table)
        if key not in TINY:
            r = psql(self.db, "SELECT count(*) || ':' || (SELECT coalesce(string_agg(attnum::text, ','), '') FROM pg_attribute "
                              "WHERE attrelid = %d AND atttypid = 'tsql.tinyint'::regtype) FROM pg_class WHERE oid = %d" % (table, table))
            if not r.startswith('1:'):
                return set()  # not visible yet
            TINY[key] = {int(x) for x in r[2:].split(',') if x}
        return TINY[key]

    def ask(self, sql):
        """runs sql on this session for the front itself; first value of the first row"""
        q = queue.Queue()
        with self.lock:
            self.capture = q
        self.s.sendall(msg(b'Q', sql.encode() + b'\0'))
        val = None
        while True:
            t, b = q.get()
            if t == b'D' and val is None:
                n = struct.unpack('!i', b[2:6])[0]
                val = b[6:6 + n].decode() if n >= 0 else ''
            if t == b'Z':
                break
        with self.lock:
            self.capture = None
        return val

    def query(self, sql):
        if self.citext is None:
            self.citext = int(self.ask("SELECT 'tsql.citext'::regtype::oid") or 0)
        m = NATIVE.match(sql)
        head, body = sql[:m.end()], sql[m.end():]
        self.s.sendall(msg(b'Q', (head + self.translate(body, True)).encode() + b'\0'))

    def translate(self, sql, batch=False):
        if not sql.strip() or PASS.search(sql):
            return sql
        try:
            toks = tokenize(sql)
            stmts, _ = parse(toks)
            out = []
            self.emit(stmts, out, batch)
            pg = ';\n'.join(out)
        except Exception as e:  # leave it to PostgreSQL to say what is wrong
            print('untranslated (%r): %s' % (e, sql), file=sys.stderr, flush=True)
            return sql
        if TRACE:
            print('T-SQL: %s\nPG:    %s' % (sql, pg), file=sys.stderr, flush=True)
        return pg

    def emit(self, stmts, out, batch):
        for s in stmts:
            if s[0] == 'block':
                self.emit(s[1], out, batch)
            elif s[0] == 'if' and batch:  # decided here, then the chosen branch is sent
                yes = self.ask('SELECT CASE WHEN %s THEN 1 ELSE 0 END' % render(s[1])) == '1'
                branch = s[2] if yes else s[3]
                if branch:
                    self.emit([branch], out, batch)
            elif s[0] == 'routine':
                out.append(routine(s[1]))
            elif s[0] == 'sql':
                out.append(statement(s[1]))
            else:
                raise ValueError('%s outside a procedure' % s[0])


def serve(c):
    try:
        Session(c).run()
    except (EOFError, OSError):
        pass
    finally:
        c.close()


def main():
    ls = socket.socket()
    ls.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    ls.bind(('127.0.0.1', 5432))
    ls.listen(16)
    while True:
        c, _ = ls.accept()
        threading.Thread(target=serve, args=(c,), daemon=True).start()


if __name__ == '__main__':
    main()
