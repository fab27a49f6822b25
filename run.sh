#!/usr/bin/env bash
# 构建、测试与启动：
#   ./run.sh test    安装缺少的 Debian 包，构建，启动测试用 MariaDB 与站点，运行全部测试
#   ./run.sh start   安装缺少的 Debian 包，构建，启动 MariaDB 与站点 http://127.0.0.1:8080
# test 之后的参数交给 dotnet test（如 --filter MemberTests）；测试端口可由 TEST_DB_PORT、TEST_SITE_PORT、TEST_FCGI_PORT 改变
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/run"
SITE_SRC="$ROOT/SoldaVio"
mkdir -p "$RUN"

install_deps() {
  local need=()
  command -v mono >/dev/null || need+=(mono-complete)
  command -v mariadbd >/dev/null || need+=(mariadb-server)
  command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || need+=(nginx-light)
  command -v curl >/dev/null || need+=(curl)
  [ -d /usr/lib/mono/gac/System.Web.Mvc ] || need+=(libmono-system-web-mvc3.0-cil)
  [ -d /usr/lib/mono/gac/Microsoft.Web.Infrastructure ] || need+=(libmono-microsoft-web-infrastructure1.0-cil)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
  fi
}

build() {
  dotnet build "$SITE_SRC/SoldaVio.csproj" -nologo -v q
}

# start_db 数据目录 端口：新建（若无）并启动 MariaDB，建立程序账号
start_db() {
  local d="$1" port="$2"
  if [ ! -d "$d/mysql" ]; then
    mkdir -p "$d"
    mariadb-install-db --no-defaults --user=root --datadir="$d" --auth-root-authentication-method=normal \
      --lower-case-table-names=1 >/dev/null
  fi
  mariadbd --no-defaults --user=root --datadir="$d" --socket="$d/mysqld.sock" --port="$port" \
    --bind-address=127.0.0.1 --pid-file="$d/mysqld.pid" --character-set-server=utf8mb4 \
    --collation-server=utf8mb4_general_ci --lower-case-table-names=1 >"$d/mysqld.log" 2>&1 &
  for _ in $(seq 60); do
    mariadb --no-defaults -uroot --socket="$d/mysqld.sock" -e "select 1" >/dev/null 2>&1 && break
    sleep 0.5
  done
  mariadb --no-defaults -uroot --socket="$d/mysqld.sock" <<'SQL'
CREATE USER IF NOT EXISTS 'soldavio'@'127.0.0.1' IDENTIFIED BY 'soldavio';
CREATE USER IF NOT EXISTS 'soldavio'@'localhost' IDENTIFIED BY 'soldavio';
GRANT ALL ON `soldavio`.* TO 'soldavio'@'127.0.0.1', 'soldavio'@'localhost';
GRANT ALL ON `BrisaTec\_%`.* TO 'soldavio'@'127.0.0.1', 'soldavio'@'localhost';
SQL
}

stop_db() {
  local d="$1"
  [ -f "$d/mysqld.pid" ] && kill "$(cat "$d/mysqld.pid")" 2>/dev/null || true
  for _ in $(seq 40); do [ -f "$d/mysqld.pid" ] || break; sleep 0.5; done
}

# start_site 站点目录 HTTP端口 FastCGI端口 状态目录：fastcgi-mono-server4 在 nginx 之后
start_site() {
  local site="$1" port="$2" fcgi="$3" st="$4"
  mkdir -p "$st"
  cat >"$st/nginx.conf" <<CONF
daemon off; pid $st/nginx.pid; error_log $st/nginx-error.log; events {}
http { access_log off; client_body_temp_path $st/body; fastcgi_temp_path $st/fcgi; client_max_body_size 100m;
  include /etc/nginx/mime.types;
  server { listen 127.0.0.1:$port; root $site;
    location ~* ^/(bin|App_Data)/ { return 404; }
    location ^~ /uploads/ { try_files \$uri =404; }
    location ~* \.(html|js|css|png|jpg|jpeg|gif)$ { try_files \$uri @app; }
    location / { try_files /nonexistent @app; }
    location @app { include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$fcgi; } } }
CONF
  (cd "$site" && exec fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$fcgi" >"$st/fastcgi.log" 2>&1) &
  echo $! >"$st/fastcgi.pid"
  nginx -c "$st/nginx.conf" &
  echo $! >"$st/nginx.pid.sh"
  for _ in $(seq 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$port/Home/Menu" && break
    sleep 0.5
  done
}

stop_site() {
  local st="$1"
  for f in "$st/nginx.pid.sh" "$st/fastcgi.pid"; do
    [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null || true
    rm -f "$f"
  done
}

case "${1:-}" in
  test)
    install_deps
    build
    T="$RUN/test"
    stop_site "$T/site-state" 2>/dev/null || true
    stop_db "$T/db" 2>/dev/null || true
    rm -rf "$T" && mkdir -p "$T"
    # 测试用站点：复制一份，数据库、App_Data 与 uploads 都是新的
    cp -r "$SITE_SRC" "$T/site" && rm -rf "$T/site/obj"
    DBP="${TEST_DB_PORT:-3307}" WEBP="${TEST_SITE_PORT:-8081}" FCGIP="${TEST_FCGI_PORT:-9001}"
    start_db "$T/db" "$DBP"
    export BRISATEC_CONN="server=127.0.0.1;port=$DBP;database=soldavio;uid=soldavio;pwd=soldavio;charset=utf8mb4;SslMode=None"
    export SITE_URL="http://127.0.0.1:$WEBP" SITE_DIR="$T/site"
    start_site "$T/site" "$WEBP" "$FCGIP" "$T/site-state"
    trap 'stop_site "$T/site-state"; stop_db "$T/db"' EXIT
    set +e
    shift
    dotnet test "$ROOT/tests/BrisaTec.Tests/BrisaTec.Tests.csproj" -nologo --logger "trx;LogFileName=$T/results.trx" "$@"
    rc=$?
    set -e
    python3 - "$T/results.trx" <<'PY'
import re, sys
try:
    s = open(sys.argv[1], encoding="utf-8-sig").read()
    c = re.search(r'<Counters [^>]*', s).group(0)
    get = lambda k: int(re.search(k + r'="(\d+)"', c).group(1))
    print(f"{get('passed')} passed, {get('failed')} failed")
except Exception:
    print("0 passed, 1 failed")
PY
    exit $rc
    ;;
  start)
    install_deps
    build
    start_db "$RUN/db" 3306
    trap 'stop_site "$RUN/site-state"; stop_db "$RUN/db"' EXIT
    start_site "$SITE_SRC" 8080 9000 "$RUN/site-state"
    echo "站点：http://127.0.0.1:8080  （Ctrl-C 停止）"
    wait
    ;;
  *)
    echo "用法：$0 test|start" >&2
    exit 2
    ;;
esac
